/*
 * Renders the bridge screen each time Draw is called. It layers the space backdrop, whatever
 * entity the ship is currently at, the bridge image with two animated crew members, one of two
 * information panels, and the menu and chat overlays. Positions come from shared GameState values:
 * drawOffsetX/Y for the viewscreen, midScreenX/Y for the panels and screenWidth/Height for the
 * corner menus. Three static animation frames are rolled once in the static constructor and
 * re-rolled at most every 500 ms inside DrawBridge. Within this class, the pirate frame is drawn
 * only by the viewscreen code for a ship entity.
 */
using System;

namespace Startron {
    class BridgeRendering {
        // Contains the current frames used by all animated bridge characters. These may change every 500ms.
        static byte crew0, crew1, pirate;

        // Stores the last time the random frames were updated.
        static long lastMovementTime;

        // Random number generator.
        readonly static Random random;

        // At startup, randomises the three animated character frames.
        static BridgeRendering() {
            // The generator is created before any frame is rolled. crew[0, 0] and crew[1, 0] are
            // the same values DrawBridge later uses to re-roll the two crew frames, while the
            // pirate frame is always rolled with the fixed argument 3.
            random = new Random();
            crew0 = GameUtil.GetRandomFrame(GameState.crew[0, 0]);
            crew1 = GameUtil.GetRandomFrame(GameState.crew[1, 0]);
            pirate = GameUtil.GetRandomFrame(3);
        }

        // Draws the entire bridge scene.
        public static void Draw() {
            // The call order is the layering: backdrop, then the viewscreen entity, then the
            // bridge image, then a panel, then the menus last so that nothing drawn earlier covers
            // them.
            SpaceDrawUtil.DrawBackdrop();
            DrawViewScreenEntity();
            DrawBridge();

            // Exactly one panel is drawn. Both panels use the same box position, so toggling
            // actionStations swaps the panel in place.
            if (GameState.actionStations) {
                DrawActionStations();
            }
            else {
                DrawSystemStats();
            }

            // Drawn last, so its boxes, banners, chat bubbles and messages go over anything drawn
            // earlier in the same cells.
            DrawUi();
        }

        // Draws the viewscreen-blocking entity colour blobs.
        static void DrawViewScreenEntity() {
            // When there is no current entity (null), the switch is skipped but the ram lines
            // below can still be drawn.
            Entity entity = GameUtil.GetCurrentEntity();

            if (entity != null) {
                switch (entity.type) {
                    case EntityState.PLANET:
                        // Each of the seven pairs draws a circle twice. The colour-7 copy sits one
                        // cell right and one cell up, so it covers most of the colour-8 one and
                        // leaves only its lower-left edge showing.
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX - 20, GameState.drawOffsetY - 9, 5);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX - 19, GameState.drawOffsetY - 10, 5);

                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX - 25, GameState.drawOffsetY - 7, 5);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX - 24, GameState.drawOffsetY - 8, 5);

                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 14, GameState.drawOffsetY - 15, 3);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX + 15, GameState.drawOffsetY - 16, 3);

                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 18, GameState.drawOffsetY - 14, 3);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX + 19, GameState.drawOffsetY - 15, 3);

                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 10, GameState.drawOffsetY - 7, 5);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX + 11, GameState.drawOffsetY - 8, 5);

                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX - 19, GameState.drawOffsetY - 20, 3);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX - 18, GameState.drawOffsetY - 21, 3);

                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 35, GameState.drawOffsetY - 20, 5);
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX + 36, GameState.drawOffsetY - 21, 5);
                        break;
                    case EntityState.MOON:
                        // A single radius-12 circle centred 30 cells left of and 10 rows above the
                        // draw offset.
                        SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 12);
                        break;
                    case EntityState.TERRESTRIAL:
                        // For subType 0 to 3, only the fill colour changes. A subType of 4 draws
                        // an egg shape instead, and any other value falls back to the same colour
                        // as 0. All of them are centred 30 left and 10 up.
                        switch (entity.subType) {
                            case 0:
                                SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20);
                                break;
                            case 1:
                                SpaceDrawUtil.DrawFilledCircle(6, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20);
                                break;
                            case 2:
                                SpaceDrawUtil.DrawFilledCircle(5, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20);
                                break;
                            case 3:
                                SpaceDrawUtil.DrawFilledCircle(7, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20);
                                break;
                            case 4:
                                SpaceDrawUtil.DrawEgg(7, 14, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20, 0);
                                break;
                            default:
                                SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20);
                                break;
                        }
                        break;
                    case EntityState.ANOMALY:
                        // The circle is drawn first so the ≡ rows land on top of it. The rows run
                        // from 13 up to 7 up, narrowing from 3 characters to 1 and then widening
                        // to 16, with each start column moved left as a row grows.
                        SpaceDrawUtil.DrawFilledCircle(2, GameState.drawOffsetX - 30, GameState.drawOffsetY - 10, 20);

                        GeneralDrawUtil.DrawText("≡≡≡", GameState.drawOffsetX - 10, GameState.drawOffsetY - 13);
                        GeneralDrawUtil.DrawText("≡≡", GameState.drawOffsetX - 7, GameState.drawOffsetY - 12);
                        GeneralDrawUtil.DrawText("≡", GameState.drawOffsetX - 5, GameState.drawOffsetY - 11);
                        GeneralDrawUtil.DrawText("≡≡", GameState.drawOffsetX - 7, GameState.drawOffsetY - 10);
                        GeneralDrawUtil.DrawText("≡≡≡≡", GameState.drawOffsetX - 11, GameState.drawOffsetY - 9);
                        GeneralDrawUtil.DrawText("≡≡≡≡≡≡≡≡≡≡≡", GameState.drawOffsetX - 22, GameState.drawOffsetY - 8);
                        GeneralDrawUtil.DrawText("≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡", GameState.drawOffsetX - 38, GameState.drawOffsetY - 7);
                        break;
                    case EntityState.DEAD_SPACECRAFT: {
                            // The second box is shifted one cell left and one cell down from the
                            // first and uses colour 8, which gives the hull an offset outline.
                            GeneralDrawUtil.DrawBox(
                                7,
                                GameState.drawOffsetX - 5,
                                GameState.drawOffsetY - 13,
                                GameState.drawOffsetX + 8,
                                GameState.drawOffsetY - 7
                            );

                            GeneralDrawUtil.DrawBox(
                                8,
                                GameState.drawOffsetX - 6,
                                GameState.drawOffsetY - 12,
                                GameState.drawOffsetX + 7,
                                GameState.drawOffsetY - 6
                            );

                            // The two symbol rows start at x - 5 on rows 11 and 8 up, so they fall
                            // inside both boxes and are drawn over them.
                            GeneralDrawUtil.DrawText("« ╫ ± ƒ ‼ ☼", GameState.drawOffsetX - 5, GameState.drawOffsetY - 11);
                            GeneralDrawUtil.DrawText("Φ Σ τ α ∩ ⌂", GameState.drawOffsetX - 5, GameState.drawOffsetY - 8);
                            break;
                        }
                    case EntityState.SHIP:
                        // varB chooses the look. A value of 0 builds a hull from stacked boxes,
                        // each covering part of the earlier ones, and finishes with two small
                        // colour-4 boxes at the lower left and lower right. Any other value draws
                        // the shipScene image instead.
                        if (entity.varB == 0) {
                            GeneralDrawUtil.DrawBox(
                                7,
                                GameState.drawOffsetX - 6,
                                GameState.drawOffsetY - 12,
                                GameState.drawOffsetX + 10,
                                GameState.drawOffsetY - 8
                            );

                            GeneralDrawUtil.DrawBox(
                                7,
                                GameState.drawOffsetX - 7,
                                GameState.drawOffsetY - 11,
                                GameState.drawOffsetX + 9,
                                GameState.drawOffsetY - 7
                            );

                            GeneralDrawUtil.DrawBox(
                                8,
                                GameState.drawOffsetX - 8,
                                GameState.drawOffsetY - 10,
                                GameState.drawOffsetX + 8,
                                GameState.drawOffsetY - 6
                            );

                            GeneralDrawUtil.DrawBox(
                                9,
                                GameState.drawOffsetX - 4,
                                GameState.drawOffsetY - 9,
                                GameState.drawOffsetX + 4,
                                GameState.drawOffsetY - 7
                            );

                            GeneralDrawUtil.DrawBox(
                                4,
                                GameState.drawOffsetX - 7,
                                GameState.drawOffsetY - 8,
                                GameState.drawOffsetX - 5,
                                GameState.drawOffsetY - 6
                            );

                            GeneralDrawUtil.DrawBox(
                                4,
                                GameState.drawOffsetX + 5,
                                GameState.drawOffsetY - 8,
                                GameState.drawOffsetX + 7,
                                GameState.drawOffsetY - 6
                            );
                        }
                        else {
                            // pirate is the frame re-rolled in DrawBridge. Because this runs
                            // before DrawBridge within Draw, a newly rolled frame first appears on
                            // the next call of Draw.
                            ImageDrawUtil.DrawScene(Resource.shipScene);
                            ImageDrawUtil.DrawCharacterFrame(
                                pirate,
                                GameState.drawOffsetX - 2,
                                GameState.drawOffsetY - 15
                            );
                        }

                        break;
                    case EntityState.WORMHOLE:
                        // The map is drawn as a 32 by 16 tile block whose top-left corner is 30
                        // cells left of and 18 rows above the draw offset, so entity.map must be
                        // at least that size.
                        const int offsetX = 30;
                        const int offsetY = 18;

                        for (int x = 0; x < 32; x++) {
                            for (int y = 0; y < 16; y++) {
                                // The last argument tells DrawTile whether the tile to the left is
                                // non-zero. The x > 0 test comes first, so column 0 never reads
                                // map[-1, y] and always passes false. For example, x = 5 passes
                                // true whenever map[4, y] holds any non-zero value.
                                SpaceDrawUtil.DrawTile(
                                    entity.map[x, y],
                                    (GameState.drawOffsetX - offsetX) + x,
                                    (GameState.drawOffsetY - offsetY) + y,
                                    (x > 0 && entity.map[x - 1, y] != 0)
                                );
                            }
                        }
                        break;
                    case EntityState.PIRATE: {
                            // Same pair pattern as the planet, but with colours 12 and 4 and the
                            // second circle one cell right and one down. Each first circle
                            // therefore shows only along its upper-left edge.
                            SpaceDrawUtil.DrawFilledCircle(12, GameState.drawOffsetX + 23, GameState.drawOffsetY - 15, 6);
                            SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX + 24, GameState.drawOffsetY - 14, 6);

                            SpaceDrawUtil.DrawFilledCircle(12, GameState.drawOffsetX + 19, GameState.drawOffsetY - 13, 6);
                            SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX + 20, GameState.drawOffsetY - 12, 6);

                            SpaceDrawUtil.DrawFilledCircle(12, GameState.drawOffsetX - 9, GameState.drawOffsetY - 11, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX - 8, GameState.drawOffsetY - 10, 12);

                            SpaceDrawUtil.DrawFilledCircle(12, GameState.drawOffsetX + 7, GameState.drawOffsetY - 11, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX + 8, GameState.drawOffsetY - 10, 12);

                            SpaceDrawUtil.DrawFilledCircle(12, GameState.drawOffsetX + 7, GameState.drawOffsetY - 17, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX + 8, GameState.drawOffsetY - 16, 12);

                            SpaceDrawUtil.DrawFilledCircle(12, GameState.drawOffsetX - 9, GameState.drawOffsetY - 17, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, GameState.drawOffsetX - 8, GameState.drawOffsetY - 16, 12);

                            // Drawn after all six pairs, so it covers a radius-10 centre disc 12
                            // rows up before the block shapes are laid over it.
                            SpaceDrawUtil.DrawFilledCircle(0, GameState.drawOffsetX, GameState.drawOffsetY - 12, 10);

                            // Four groups of █ rows: upper left and upper right on rows 17 to 13
                            // up, and lower left and lower right on rows 11 to 8 up. Each right
                            // row covers the mirror of its left row across the offset; for
                            // example, x - 9 to x - 4 mirrors x + 4 to x + 9.
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX - 6, GameState.drawOffsetY - 17);
                            GeneralDrawUtil.DrawText("██████", GameState.drawOffsetX - 9, GameState.drawOffsetY - 16);
                            GeneralDrawUtil.DrawText("█████", GameState.drawOffsetX - 9, GameState.drawOffsetY - 15);
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX - 8, GameState.drawOffsetY - 14);
                            GeneralDrawUtil.DrawText("█", GameState.drawOffsetX - 7, GameState.drawOffsetY - 13);

                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX + 4, GameState.drawOffsetY - 17);
                            GeneralDrawUtil.DrawText("██████", GameState.drawOffsetX + 4, GameState.drawOffsetY - 16);
                            GeneralDrawUtil.DrawText("█████", GameState.drawOffsetX + 5, GameState.drawOffsetY - 15);
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX + 6, GameState.drawOffsetY - 14);
                            GeneralDrawUtil.DrawText("█", GameState.drawOffsetX + 7, GameState.drawOffsetY - 13);

                            GeneralDrawUtil.DrawText("█", GameState.drawOffsetX - 7, GameState.drawOffsetY - 11);
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX - 8, GameState.drawOffsetY - 10);
                            GeneralDrawUtil.DrawText("████", GameState.drawOffsetX - 8, GameState.drawOffsetY - 9);
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX - 6, GameState.drawOffsetY - 8);

                            GeneralDrawUtil.DrawText("█", GameState.drawOffsetX + 7, GameState.drawOffsetY - 11);
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX + 6, GameState.drawOffsetY - 10);
                            GeneralDrawUtil.DrawText("████", GameState.drawOffsetX + 5, GameState.drawOffsetY - 9);
                            GeneralDrawUtil.DrawText("███", GameState.drawOffsetX + 4, GameState.drawOffsetY - 8);
                        }
                        break;
                    case EntityState.STATION:
                        // Pairs again, each with a colour-8 circle one cell right and one down of
                        // the first circle, so each first circle shows only along its upper-left
                        // edge.
                        SpaceDrawUtil.DrawFilledCircle(9, GameState.drawOffsetX + 23, GameState.drawOffsetY - 15, 6);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 24, GameState.drawOffsetY - 14, 6);

                        SpaceDrawUtil.DrawFilledCircle(5, GameState.drawOffsetX + 19, GameState.drawOffsetY - 13, 7);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 20, GameState.drawOffsetY - 12, 7);

                        SpaceDrawUtil.DrawFilledCircle(9, GameState.drawOffsetX + 9, GameState.drawOffsetY - 11, 10);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX + 10, GameState.drawOffsetY - 10, 10);

                        SpaceDrawUtil.DrawFilledCircle(5, GameState.drawOffsetX - 1, GameState.drawOffsetY - 9, 12);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX, GameState.drawOffsetY - 8, 12);

                        SpaceDrawUtil.DrawFilledCircle(9, GameState.drawOffsetX - 9, GameState.drawOffsetY - 9, 8);
                        SpaceDrawUtil.DrawFilledCircle(8, GameState.drawOffsetX - 8, GameState.drawOffsetY - 8, 8);

                        // This circle switches between colours 3 and 9 with GameState.flash, so it
                        // blinks whenever flash changes between frames. The casts make both
                        // branches of the conditional short.
                        SpaceDrawUtil.DrawFilledCircle(GameState.flash ? (short)3 : (short)9, GameState.drawOffsetX + 10, GameState.drawOffsetY - 8, 3);
                        break;
                }
            }

            // drawRamLines adds four diagonal streaks whatever the entity, placed from
            // midScreenX/Y rather than the draw offset. For i = 0, the blocks sit at midX ± 10 on
            // rows midY - 17 and midY - 11. For i = 6, they sit at midX ± 22 on rows midY - 23 and
            // midY - 5.
            if (GameState.drawRamLines) {
                for (int i = 0; i < 7; i++) {
                    GeneralDrawUtil.DrawCharacterRaw(
                        15,
                        '█',
                        GameState.midScreenX - 10 - (i * 2),
                        GameState.midScreenY - 3 - (i) - 14
                    );

                    GeneralDrawUtil.DrawCharacterRaw(
                        15,
                        '█',
                        GameState.midScreenX + 10 + (i * 2),
                        GameState.midScreenY - 3 - (i) - 14
                    );

                    GeneralDrawUtil.DrawCharacterRaw(
                        15,
                        '█',
                        GameState.midScreenX - 10 - (i * 2),
                        GameState.midScreenY + 3 + (i) - 14
                    );

                    GeneralDrawUtil.DrawCharacterRaw(
                        15,
                        '█',
                        GameState.midScreenX + 10 + (i * 2),
                        GameState.midScreenY + 3 + (i) - 14
                    );
                }
            }
        }

        // Draws the bridge scene and characters.
        static void DrawBridge() {
            // Periodically update the animated frames above.
            long millis = ProgramUtil.GetMillis();

            // Runs at most once per 500 ms. lastMovementTime starts at 0, so the first call
            // passes. After a long gap, only one update happens, with no catching up for the
            // missed intervals.
            if (millis >= lastMovementTime + 500) {
                // Each frame changes independently with a 1 in 10 chance per check, since Next(10)
                // returns 0 to 9. That averages one change about every five seconds.
                if (random.Next(10) == 0) {
                    crew0 = GameUtil.GetRandomFrame(GameState.crew[0, 0]);
                }

                if (random.Next(10) == 0) {
                    crew1 = GameUtil.GetRandomFrame(GameState.crew[1, 0]);
                }

                if (random.Next(10) == 0) {
                    pirate = GameUtil.GetRandomFrame(3);
                }

                // Stored even when no frame changed, so the next check comes a full 500 ms later.
                lastMovementTime = millis;
            }

            // Draw bridge scene.
            ImageDrawUtil.DrawScene(Resource.bridgeScene);

            // Draw the animated character frames.
            ImageDrawUtil.DrawCharacterFrame(crew0, 9, 45);
            // The crew frames use fixed absolute coordinates, not midScreen or the draw offset.
            // They are drawn after the scene so they appear over it.
            ImageDrawUtil.DrawCharacterFrame(crew1, 103, 40);
        }

        // Draws the current system overview box.
        static void DrawSystemStats() {
            // General stats.
            GeneralDrawUtil.DrawBox(6, GameState.midScreenX - 30, GameState.midScreenY + 5, GameState.midScreenX + 30, GameState.midScreenY + 25);
            // The box spans midScreenY + 5 to + 25. The header, crew list, system facts and footer
            // all sit inside it, split into a left and a right column.
            GeneralDrawUtil.DrawText(GameState.text.GetText("generalStats"), GameState.midScreenX - 29, GameState.midScreenY + 6);

            // General crew names.
            GeneralDrawUtil.DrawText(GameState.text.GetText("crew"), GameState.midScreenX - 27, GameState.midScreenY + 8);

            // Writes 12 names on rows midScreenY + 9 to + 20, so GameState.crew needs at least 12
            // rows. Each name is built from a row's first two columns.
            for (byte i = 0; i < 12; i++) {
                GeneralDrawUtil.DrawText(
                    LanguageUtil.GetCrewName(GameState.crew[i, 0], GameState.crew[i, 1]),
                    GameState.midScreenX - 26,
                    GameState.midScreenY + 9 + i
                );
            }

            // System stats.
            var system = GameUtil.GetCurrentSystem();
            // The right column starts at midScreenX + 2, just right of the divider drawn later at
            // midScreenX. Each value is indented by one space under its label.
            GeneralDrawUtil.DrawText(GameState.text.GetText("inSystem"), GameState.midScreenX + 2, GameState.midScreenY + 8);
            GeneralDrawUtil.DrawText(" " + system.name, GameState.midScreenX + 2, GameState.midScreenY + 9);

            // RED shares its branch with default, so any unlisted system type is labelled with the
            // red sun text.
            switch (system.type) {
                case SystemState.RED:
                default:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("redSunType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.YELLOW:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("yellowSunType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.BLUE:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("blueSunType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.WHITE:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("whiteSunType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.BROWN:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("brownSunType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.BINARY:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("binaryType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.NEUTRON:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("neutronType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.NEBULA:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("nebulaType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.BLACK_HOLE:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("blackHoleType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
                case SystemState.WORM_HOLE:
                    GeneralDrawUtil.DrawText(" " + GameState.text.GetText("wormHoleType"), GameState.midScreenX + 2, GameState.midScreenY + 10);
                    break;
            }

            // Targeted entity.
            GeneralDrawUtil.DrawText(GameState.text.GetText("targetEntity"), GameState.midScreenX + 2, GameState.midScreenY + 11);

            // A value of -1 or less means no target. Otherwise it indexes system.entities, and a
            // null slot leaves the value row blank under its label.
            if (GameState.targetEntity > -1) {
                var targetEntity = system.entities[GameState.targetEntity];

                if (targetEntity != null) {
                    GeneralDrawUtil.DrawText(" " + targetEntity.name, GameState.midScreenX + 2, GameState.midScreenY + 12);
                }
            }

            // Current location.
            GeneralDrawUtil.DrawText(GameState.text.GetText("inEntity"), GameState.midScreenX + 2, GameState.midScreenY + 13);
            // Uses the overload taking the system already fetched above.
            var currentEntity = GameUtil.GetCurrentEntity(system);

            if (currentEntity != null) {
                GeneralDrawUtil.DrawText(" " + currentEntity.name, GameState.midScreenX + 2, GameState.midScreenY + 14);
            }

            // On tile.
            GeneralDrawUtil.DrawText(GameState.text.GetText("overTile"), GameState.midScreenX + 2, GameState.midScreenY + 15);
            GeneralDrawUtil.DrawText(" " + GameState.text.GetTileName(GameState.levelGround), GameState.midScreenX + 2, GameState.midScreenY + 16);

            // Chits.
            GeneralDrawUtil.DrawText(GameState.text.GetText("chits"), GameState.midScreenX + 2, GameState.midScreenY + 17);
            GeneralDrawUtil.DrawText(" ¢" + GameState.chits.ToString(), GameState.midScreenX + 2, GameState.midScreenY + 18);

            // Mileposts.
            GeneralDrawUtil.DrawLine(15, GameState.midScreenX, GameState.midScreenY + 6, GameState.midScreenX, GameState.midScreenY + 23);
            // The divider runs from row + 6 to + 23 between the columns. The footer shows the
            // other panel's title with 't'; the action-stations panel shows generalStats with 't'
            // at the same spot.
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("actionStations"), GameState.midScreenX, GameState.midScreenY + 24, 't');
        }

        // Draws the action station overview box.
        static void DrawActionStations() {
            // The name comes from the current entity, not GameState.targetEntity. With no current
            // entity, the literal "nothing" is appended to the hail, scan, beam, fire and zap
            // rows.
            string targeting = "nothing";
            var currentEntity = GameUtil.GetCurrentEntity();

            if (currentEntity != null) {
                targeting = currentEntity.name;
            }

            // Menu.
            GeneralDrawUtil.DrawBox(6, GameState.midScreenX - 30, GameState.midScreenY + 5, GameState.midScreenX + 30, GameState.midScreenY + 25);
            // Menu rows run from midScreenY + 8 to + 21, with blank rows at + 11, + 15 and + 19
            // separating the groups. Each entry passes its key character.
            GeneralDrawUtil.DrawText(GameState.text.GetText("actionStations"), GameState.midScreenX - 29, GameState.midScreenY + 6);

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("hail") + targeting,
                GameState.midScreenX - 27,
                GameState.midScreenY + 8,
                'h'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("jam"),
                GameState.midScreenX - 27,
                GameState.midScreenY + 9,
                'j'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("scan") + targeting,
                GameState.midScreenX - 27,
                GameState.midScreenY + 10,
                'n'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("shields"),
                GameState.midScreenX - 27,
                GameState.midScreenY + 12,
                'l'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("beamIn") + targeting,
                GameState.midScreenX - 27,
                GameState.midScreenY + 13,
                'i'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("beamOut") + targeting,
                GameState.midScreenX - 27,
                GameState.midScreenY + 14,
                'o'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("ram"),
                GameState.midScreenX - 27,
                GameState.midScreenY + 16,
                'p'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("backAway"),
                GameState.midScreenX - 27,
                GameState.midScreenY + 17,
                'k'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("evasiveManeuvers"),
                GameState.midScreenX - 27,
                GameState.midScreenY + 18,
                's'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("fireFutons") + targeting,
                GameState.midScreenX - 27,
                GameState.midScreenY + 20,
                'f'
            );

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("zap") + targeting,
                GameState.midScreenX - 27,
                GameState.midScreenY + 21,
                'z'
            );

            // Shields.
            GeneralDrawUtil.DrawBox(
                0,
                GameState.midScreenX + 14,
                GameState.midScreenY + 6,
                GameState.midScreenX + 28,
                GameState.midScreenY + 24
            );

            // With shields up, a radius-3 colour-1 disc covers a radius-4 colour-9 disc at the
            // same centre, leaving a one-cell ring. With shields down, no disc is drawn.
            if (GameState.shields) {
                SpaceDrawUtil.DrawFilledCircle(
                    9,
                    GameState.midScreenX + 21,
                    GameState.midScreenY + 9,
                    4
                );

                SpaceDrawUtil.DrawFilledCircle(
                    1,
                    GameState.midScreenX + 21,
                    GameState.midScreenY + 9,
                    3
                );

                // The state text is centred three rows below the marker.
                GeneralDrawUtil.DrawCentreText(
                    GameState.text.GetText("shieldsUp"),
                    GameState.midScreenX + 21,
                    GameState.midScreenY + 12
                );
            }
            else {
                GeneralDrawUtil.DrawCentreText(
                    GameState.text.GetText("shieldsDown"),
                    GameState.midScreenX + 21,
                    GameState.midScreenY + 12
                );
            }

            // Drawn after the discs so the marker stays visible in both shield states.
            GeneralDrawUtil.DrawCharacter(15, '▲', GameState.midScreenX + 21, GameState.midScreenY + 9);

            // Mileposts.
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("generalStats"), GameState.midScreenX, GameState.midScreenY + 24, 't');
        }

        // The bridge UI.
        static void DrawUi() {
            // The left box is 17 cells wide, 0 to 16, and runs from screenHeight - 9 to the
            // bottom. The music row appears only on Windows and stays empty elsewhere.
            GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 9, 16, GameState.screenHeight);

            if (ProgramUtil.isWindows) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

            // The right box lists the other screens on every second row, each with its key
            // character.
            GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 16, GameState.screenHeight - 13, GameState.screenWidth, GameState.screenHeight);
            GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 12, '`');
            // flashTransmission both adds ‼ to this label and swaps the banner text below, so the
            // two blink together.
            GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 10, 'r');
            GeneralDrawUtil.DrawText(GameState.text.GetText("readyroom"), GameState.screenWidth - 15, GameState.screenHeight - 8, 'a');
            GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 6, 'v');
            GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'c');
            GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

            // The null test short-circuits before .seen is read. The banner shows only while the
            // last transmission is unseen.
            if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen) {
                GeneralDrawUtil.DrawButton(
                    GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"),
                    1,
                    GameState.midScreenX - 10,
                    -1,
                    2
                );
            }

            // i counts only non-null entries, so null slots leave no gap. The first three strings
            // land on rows 4, 7 and 10.
            byte i = 0;

            foreach (string s in GameState.leftBridgeChat) {
                if (s != null) {
                    GeneralDrawUtil.DrawMultilineButton(s, 1, 1, 4 + (i * 3), 1);
                    i++;
                }
            }

            i = 0;

            foreach (string s in GameState.rightBridgeChat) {
                if (s != null) {
                    // Right-aligned by length: with screenWidth 120 and a 5-character string, x =
                    // 120 - 4 - 5 = 111.
                    GeneralDrawUtil.DrawMultilineButton(s, 1, GameState.screenWidth - 4 - s.Length, 4 + (i * 3), 1);
                    i++;
                }
            }

            if (GameState.message != null) {
                // Placed at x = 18, just right of the left box, which ends at column 16.
                GeneralDrawUtil.DrawButton(GameState.message, 9, 18, GameState.screenHeight - 8);
            }

            // The warning shares the message's position and is drawn second, so it covers the
            // message when both are set.
            if (GameState.warning != null) {
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 18, GameState.screenHeight - 8);
            }
        }
    }
}
