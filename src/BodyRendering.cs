/*
 * Renders the close-up view of the current entity each frame: a space backdrop, the entity's tile
 * map with a per-tile lit flag, particles, clouds, the ship marker, screen-edge ticks and a text
 * UI with the build menu and cost panel. Draw runs the steps in a fixed order, so each later layer
 * overwrites earlier ones on the same cells. Positions, menus and inventory are read from shared
 * GameState fields, and DrawBody also writes the ground colours and gas giant angle back there.
 * Entity maps hold two stacked layers: base rows 0 to height-1 and an overlay at rows height to
 * 2*height-1.
 */
namespace Startron {
    class BodyRendering {
        private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth * 2, GameState.screenHeight);
        /// <summary>
        /// Millisecond time of the last gas giant angle step; DrawBody compares GetMillis against
        /// it so the angle advances at most once every 200 ms, independent of frame rate.
        /// </summary>
        private static long lastGasGiantUpdate;

        public static void Draw() {
            var system = GameUtil.GetCurrentSystem();
            var entity = GameUtil.GetCurrentEntity();
            // System types 8, 9 and 10 count as unlit, so every tile in those systems is drawn
            // with lit false whatever its facing.
            var systemLit = system.type != 9 && system.type != 8 && system.type != 10;

            SpaceDrawUtil.DrawBackdrop();
            DrawBody(entity, systemLit);
            DrawParticles();
            DrawClouds(entity, systemLit);
            DrawEntities();
            DrawUi(entity);
        }

        /// <summary>
        /// Draws the entity map centred on screen and shifted by bodyPosX/Y. The first switch picks
        /// map size and centre by entity type; facing or a lit band then decides each tile's lit
        /// flag. Types other than 1, 2, 3, 4 and 7 keep zero sizes and draw the invalid text.
        /// </summary>
        private static void DrawBody(Entity entity, bool systemLit) {
            var bodyWidth = 0;
            var bodyHeight = 0;
            var bodyCenterX = 0;
            var bodyCenterY = 0;
            switch (entity.type) {
                case 1:
                    bodyWidth = 64;
                    bodyHeight = 32;
                    bodyCenterX = 32;
                    bodyCenterY = 16;
                    break;
                case 2:
                    bodyWidth = 128;
                    bodyHeight = 32;
                    bodyCenterX = 64;
                    bodyCenterY = 16;
                    break;
                case 3:
                    bodyWidth = 256;
                    bodyHeight = 64;
                    bodyCenterX = 128;
                    bodyCenterY = 32;
                    break;
                case 4:
                    bodyWidth = 128;
                    bodyHeight = 64;
                    bodyCenterX = 64;
                    bodyCenterY = 32;
                    break;
                case 7:
                    bodyWidth = 32;
                    bodyHeight = 16;
                    bodyCenterX = 16;
                    bodyCenterY = 8;
                    break;
                default:
                    GeneralDrawUtil.DrawText(GameState.text.GetText("invalid"), GameState.midScreenX, GameState.midScreenY);
                    break;
            }

            // Facing in 90-degree quarters of 360 - angle: 0–89 SOUTH, 90–179 EAST, 180–269 NORTH,
            // anything else WEST. For example, angle 300 gives 60 (SOUTH) and angle 0 gives 360
            // (WEST).
            byte direction;
            if (360 - entity.angle < 90) {
                direction = Constant.SOUTH;
            } else if (360 - entity.angle >= 90 && 360 - entity.angle < 180) {
                direction = Constant.EAST;
            } else if (360 - entity.angle >= 180 && 360 - entity.angle < 270) {
                direction = Constant.NORTH;
            } else {
                direction = Constant.WEST;
            }

            // Default ground colours for every type; only type 3 replaces them by subType. They
            // are shared GameState fields, so they are reset here each frame and not carried over
            // from a previous entity.
            GameState.litGroundColour = 7;
            GameState.darkGroundColour = 8;
            switch (entity.type) {
                case 1:
                case 4: {
                    // Top-left screen cell of the map: subtracting the body centre centres it, and
                    // subtracting bodyPosX/Y moves it against the pan.
                    var startX = GameState.midScreenX - bodyCenterX - GameState.bodyPosX;
                    var startY = GameState.midScreenY - bodyCenterY - GameState.bodyPosY;

                    if (entity.type == 4) {
                        // The gas giant is drawn before the tiles so the map lands on top, centred
                        // on the map centre; .1f * (inSystem % 10) gives one of 0.0 to 0.9 by
                        // system index.
                        SpaceDrawUtil.DrawGasGiant(2, 6, startX + bodyCenterX, startY + bodyCenterY, 128, .1f * (GameState.inSystem % 10), GameState.gasGiantAngle);

                        var now = ProgramUtil.GetMillis();
                        if (now >= lastGasGiantUpdate + 200) {
                            GameState.gasGiantAngle = ProgramUtil.WrapValue(GameState.gasGiantAngle + 1);
                            lastGasGiantUpdate = now;
                        }
                    }

                    for (var x = 0; x < bodyWidth; x++) {
                        for (var y = 0; y < bodyHeight; y++) {
                            bool lit;
                            // Edge lighting compares each tile with a horizontal neighbour in the
                            // base layer. NORTH and SOUTH look at the right neighbour, EAST and
                            // WEST at the left. NORTH and WEST light a tile when that neighbour is
                            // zero or off the map; SOUTH and EAST only when it exists and is
                            // non-zero. The x guards keep x - 1 and x + 1 in range.
                            switch (direction) {
                                case Constant.NORTH:
                                    lit = x == bodyWidth - 1 || entity.map[x + 1, y] == 0;
                                    break;
                                case Constant.EAST:
                                    lit = x != 0 && entity.map[x - 1, y] != 0;
                                    break;
                                case Constant.SOUTH:
                                    lit = x != bodyWidth - 1 && entity.map[x + 1, y] != 0;
                                    break;
                                case Constant.WEST:
                                    lit = x == 0 || entity.map[x - 1, y] == 0;
                                    break;
                                default:
                                    lit = false;
                                    break;
                            }

                            // Tiles 184–195 use road connectivity and 196–203 wire connectivity.
                            // The four flags after the lit flag are up, right, down and left, each
                            // true when that neighbour connects in either layer. Each bounds check
                            // runs first, so at y = 0 the up flag is false without reading row -1.
                            var tile = entity.map[x, y];
                            if (tile >= 184 && tile <= 195) {
                                SpaceDrawUtil.DrawConnector(entity.map[x, y], startX + x, startY + y, x, y, systemLit && lit, y > 0 && (TileUtil.ConnectsRoad(entity.map[x, y - 1]) || TileUtil.ConnectsRoad(entity.map[x, y + bodyHeight - 1])), x < bodyWidth - 1 && (TileUtil.ConnectsRoad(entity.map[x + 1, y]) || TileUtil.ConnectsRoad(entity.map[x + 1, y + bodyHeight])), y < bodyHeight - 1 && (TileUtil.ConnectsRoad(entity.map[x, y + 1]) || TileUtil.ConnectsRoad(entity.map[x, y + bodyHeight + 1])), x > 0 && (TileUtil.ConnectsRoad(entity.map[x - 1, y]) || TileUtil.ConnectsRoad(entity.map[x - 1, y + bodyHeight])));
                            } else if (tile >= 196 && tile <= 203) {
                                SpaceDrawUtil.DrawConnector(entity.map[x, y], startX + x, startY + y, x, y, systemLit && lit, y > 0 && (TileUtil.ConnectsWire(entity.map[x, y - 1]) || TileUtil.ConnectsWire(entity.map[x, y + bodyHeight - 1])), x < bodyWidth - 1 && (TileUtil.ConnectsWire(entity.map[x + 1, y]) || TileUtil.ConnectsWire(entity.map[x + 1, y + bodyHeight])), y < bodyHeight - 1 && (TileUtil.ConnectsWire(entity.map[x, y + 1]) || TileUtil.ConnectsWire(entity.map[x, y + bodyHeight + 1])), x > 0 && (TileUtil.ConnectsWire(entity.map[x - 1, y]) || TileUtil.ConnectsWire(entity.map[x - 1, y + bodyHeight])));
                            } else {
                                SpaceDrawUtil.DrawTile(entity.map[x, y], startX + x, startY + y, systemLit && lit);
                            }

                            // In the overlay layer, values 0 and 15 draw nothing. Any other
                            // overlay tile is drawn over the base tile in the same cell with the
                            // same lit flag.
                            if (entity.map[x, y + bodyHeight] != 15 && entity.map[x, y + bodyHeight] != 0) {
                                SpaceDrawUtil.DrawTile(entity.map[x, y + bodyHeight], startX + x, startY + y, systemLit && lit);
                            }
                        }
                    }

                    break;
                }
                case 2:
                case 3: {
                    var startX = GameState.midScreenX - bodyCenterX - GameState.bodyPosX;
                    var startY = GameState.midScreenY - bodyCenterY - GameState.bodyPosY;
                    // The lit band spans half the map width, centred on the facing. With width 256
                    // and angle 0: litStart = 270/360*256 = 192 and litEnd = 450/360*256 = 320, so
                    // columns 193–255 pass directly and 0–63 pass the wrap test mapX < 320 - 256.
                    // With angle 300, litStart truncates to -21 and columns 236–255 pass mapX >
                    // 256 - 21.
                    var litStart = (int) ((360 - entity.angle - 90) / 360f * bodyWidth);
                    var litEnd = (int) ((360 - entity.angle + 90) / 360f * bodyWidth);

                    if (entity.type == 3) {
                        // Type 3 ground colours by subType; subTypes other than 1–4 use 12 and 4.
                        switch (entity.subType) {
                            case 1:
                                GameState.litGroundColour = 14;
                                GameState.darkGroundColour = 6;
                                break;
                            case 2:
                                GameState.litGroundColour = 13;
                                GameState.darkGroundColour = 5;
                                break;
                            case 3:
                                GameState.litGroundColour = 7;
                                GameState.darkGroundColour = 8;
                                break;
                            case 4:
                                GameState.litGroundColour = 7;
                                GameState.darkGroundColour = 14;
                                break;
                            default:
                                GameState.litGroundColour = 12;
                                GameState.darkGroundColour = 4;
                                break;
                        }
                    }

                    // Only half of the map width is drawn. flipSide chooses which half, and mapX
                    // is the map column that screen column x shows.
                    for (var x = 0; x < bodyWidth / 2; x++) {
                        var mapX = x + (GameState.flipSide ? bodyWidth / 2 : 0);
                        for (var y = 0; y < bodyHeight; y++) {
                            var tile = entity.map[mapX, y];
                            if (tile >= 184 && tile <= 195) {
                                // The connector gets screen column x as its fifth argument, while
                                // neighbour lookups use mapX. The right and left guards test
                                // against the full map width, so at the last drawn column the
                                // right neighbour is read from the undrawn half.
                                SpaceDrawUtil.DrawConnector(entity.map[mapX, y], startX + x, startY + y, x, y, systemLit && (mapX > litStart && mapX < litEnd || mapX > bodyWidth + litStart || mapX < litEnd - bodyWidth), y > 0 && (TileUtil.ConnectsRoad(entity.map[mapX, y - 1]) || TileUtil.ConnectsRoad(entity.map[mapX, y + bodyHeight - 1])), mapX < bodyWidth - 1 && (TileUtil.ConnectsRoad(entity.map[mapX + 1, y]) || TileUtil.ConnectsRoad(entity.map[mapX + 1, y + bodyHeight])), y < bodyHeight - 1 && (TileUtil.ConnectsRoad(entity.map[mapX, y + 1]) || TileUtil.ConnectsRoad(entity.map[mapX, y + bodyHeight + 1])), mapX > 0 && (TileUtil.ConnectsRoad(entity.map[mapX - 1, y]) || TileUtil.ConnectsRoad(entity.map[mapX - 1, y + bodyHeight])));
                            } else if (tile >= 196 && tile <= 203) {
                                SpaceDrawUtil.DrawConnector(entity.map[mapX, y], startX + x, startY + y, x, y, systemLit && (mapX > litStart && mapX < litEnd || mapX > bodyWidth + litStart || mapX < litEnd - bodyWidth), y > 0 && (TileUtil.ConnectsWire(entity.map[mapX, y - 1]) || TileUtil.ConnectsWire(entity.map[mapX, y + bodyHeight - 1])), mapX < bodyWidth - 1 && (TileUtil.ConnectsWire(entity.map[mapX + 1, y]) || TileUtil.ConnectsWire(entity.map[mapX + 1, y + bodyHeight])), y < bodyHeight - 1 && (TileUtil.ConnectsWire(entity.map[mapX, y + 1]) || TileUtil.ConnectsWire(entity.map[mapX, y + bodyHeight + 1])), mapX > 0 && (TileUtil.ConnectsWire(entity.map[mapX - 1, y]) || TileUtil.ConnectsWire(entity.map[mapX - 1, y + bodyHeight])));
                            } else {
                                SpaceDrawUtil.DrawTile(entity.map[mapX, y], startX + x, startY + y, systemLit && (mapX > litStart && mapX < litEnd || mapX > bodyWidth + litStart || mapX < litEnd - bodyWidth));
                            }

                            if (entity.map[mapX, y + bodyHeight] != 15 && entity.map[mapX, y + bodyHeight] != 0) {
                                SpaceDrawUtil.DrawTile(entity.map[mapX, y + bodyHeight], startX + x, startY + y, systemLit && (mapX > litStart && mapX < litEnd || mapX > bodyWidth + litStart || mapX < litEnd - bodyWidth));
                            }
                        }
                    }

                    break;
                }
                case 7: {
                    var startX = GameState.midScreenX - bodyCenterX - GameState.bodyPosX;
                    var startY = GameState.midScreenY - bodyCenterY - GameState.bodyPosY;

                    // Type 7 uses the same edge lighting as types 1 and 4 but draws only the base
                    // layer, with no connectors and no overlay.
                    for (var x = 0; x < bodyWidth; x++) {
                        for (var y = 0; y < bodyHeight; y++) {
                            bool lit;
                            switch (direction) {
                                case Constant.NORTH:
                                    lit = x == bodyWidth - 1 || entity.map[x + 1, y] == 0;
                                    break;
                                case Constant.EAST:
                                    lit = x != 0 && entity.map[x - 1, y] != 0;
                                    break;
                                case Constant.SOUTH:
                                    lit = x != bodyWidth - 1 && entity.map[x + 1, y] != 0;
                                    break;
                                case Constant.WEST:
                                    lit = x == 0 || entity.map[x - 1, y] == 0;
                                    break;
                                default:
                                    lit = false;
                                    break;
                            }

                            SpaceDrawUtil.DrawTile(entity.map[x, y], startX + x, startY + y, systemLit && lit);
                        }
                    }

                    break;
                }
                default:
                    GeneralDrawUtil.DrawText(GameState.text.GetText("invalid"), GameState.midScreenX, GameState.midScreenY);
                    break;
            }
        }

        /// <summary>
        /// Draws particles from the shared list in the same panned coordinates as the body map,
        /// measured from the screen centre. Null slots and particles with ticks of zero or less are
        /// skipped.
        /// </summary>
        private static void DrawParticles() {
            foreach (var particle in GameState.particles) {
                if (particle != null && particle.ticks > 0) {
                    if (particle.dir == 8) {
                        // Direction 8 particles are a block whose colour drops to lowColour once
                        // ticks fall below 4: ticks 5 uses colour, ticks 3 uses lowColour.
                        GeneralDrawUtil.DrawCharacter(particle.ticks >= 4 ? particle.colour : particle.lowColour, '■', GameState.midScreenX + particle.x - GameState.bodyPosX, GameState.midScreenY + particle.y - GameState.bodyPosY);
                    } else {
                        GeneralDrawUtil.DrawCharacter(particle.colour, '*', GameState.midScreenX + particle.x - GameState.bodyPosX, GameState.midScreenY + particle.y - GameState.bodyPosY);
                    }
                }
            }
        }

        /// <summary>
        /// Clouds are drawn only over type 3 bodies, whose map is 256 columns wide. The lit band
        /// therefore uses 256 in place of bodyWidth, with the same wrap tests as DrawBody.
        /// </summary>
        private static void DrawClouds(Entity entity, bool systemLit) {
            if (entity.type == 3) {
                var litStart = (int) ((360 - entity.angle - 90) / 360f * 256);
                var litEnd = (int) ((360 - entity.angle + 90) / 360f * 256);

                foreach (var cloud in GameState.clouds) {
                    if (cloud != null) {
                        // mapX places the cloud on the 256-column map, with flipSide adding 128
                        // for the other half. Lit clouds use colour 15 and the rest 8, and big
                        // clouds use a full block. When flipSide is false, cloud.y is mirrored as
                        // 64 - cloud.y.
                        var mapX = cloud.x + (GameState.flipSide ? 128 : 0) - 4;
                        GeneralDrawUtil.DrawCharacter(systemLit && (mapX > litStart && mapX < litEnd || mapX > 256 + litStart || mapX < litEnd - 256) ? (short) 15 : (short) 8, cloud.big ? '█' : '■', cloud.x + 64 - GameState.bodyPosX - 128 - 4, (GameState.flipSide ? cloud.y : 64 - cloud.y) - GameState.bodyPosY - 2);
                    }
                }
            }
        }

        /// <summary>
        /// The ship arrow sits at the fixed screen centre while the map pans beneath it. Tick marks
        /// at the middle of each screen edge line up with the centre row and column.
        /// </summary>
        private static void DrawEntities() {
            GeneralDrawUtil.DrawCharacter(15, GeneralDrawUtil.GetArrow4(GameState.shipDirection), GameState.midScreenX, GameState.midScreenY);

            GeneralDrawUtil.DrawCharacter(15, '├', 0, GameState.midScreenY);
            GeneralDrawUtil.DrawCharacter(15, '┤', GameState.screenWidth - 1, GameState.midScreenY);
            GeneralDrawUtil.DrawCharacter(15, '┬', GameState.midScreenX, 0);
            GeneralDrawUtil.DrawCharacter(15, '┴', GameState.midScreenX, GameState.screenHeight - 1);
        }

        /// <summary>
        /// Draws the entity name and the left action panel. Build options appear only for types 1–4
        /// when inSystem or inEntity is non-zero. In all other cases, and while the build menu is
        /// open, the panel starts at row height-13 instead of height-15, leaving out the beam-up
        /// line at height-14.
        /// </summary>
        private static void DrawUi(Entity entity) {
            GeneralDrawUtil.DrawText(entity.name, 0, 0);

            if ((entity.type == 2 || entity.type == 3 || entity.type == 1 || entity.type == 4) && (GameState.inSystem != 0 || GameState.inEntity != 0)) {
                if (GameState.buildMenuOpen) {
                    DrawBuildMenu();
                    DrawBuildOverview();
                    GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 13, 16, GameState.screenHeight);
                } else {
                    GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 24, 1, GameState.screenWidth, 4);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("buildMenu"), GameState.screenWidth - 23, 2, 'u');

                    GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 15, 16, GameState.screenHeight);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("beamUp"), 1, GameState.screenHeight - 14);
                }
            } else {
                GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 13, 16, GameState.screenHeight);
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("deconstruct"), 1, GameState.screenHeight - 12, 't');
            GeneralDrawUtil.DrawText(GameState.text.GetText("collect"), 1, GameState.screenHeight - 10, 'l');

            // The mine prompt (only for minable ground) and the zoom-out prompt show only while
            // mineTick is 0; otherwise a mining line takes their place.
            if (GameState.mineTick == 0) {
                if (TileUtil.TileIsMinable(GameState.levelGround)) {
                    GeneralDrawUtil.DrawText(GameState.text.GetText("mine"), 1, GameState.screenHeight - 8, 'n');
                }

                GeneralDrawUtil.DrawText(GameState.text.GetText("zoomOut"), 1, GameState.screenHeight - 6, 'o');
            } else {
                // The dots count down as mineTick rises. The loop runs 4 - mineTick % 4 times but
                // skips i = 0, so mineTick % 4 of 0, 1, 2 and 3 gives 3, 2, 1 and 0 dots.
                var ending = "";
                for (var i = 0; i < 4 - GameState.mineTick % 4; i++) {
                    if (i > 0) {
                        ending += ".";
                    }
                }

                GeneralDrawUtil.DrawText(GameState.text.GetText("mining") + ending, 1, GameState.screenHeight - 8);
            }

            // Ground tile 104 adds a dock prompt on row height-8, the same row as the mine or
            // mining text, drawn after it.
            if (GameState.levelGround == 104) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("dock"), 1, GameState.screenHeight - 8, 'k');
            }

            if (ProgramUtil.isWindows) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

            // Both tile buttons append the tile's structure glyph when STRUCTURE_CHARACTERS has
            // one; otherwise they show only the tile name.
            if (Constant.STRUCTURE_CHARACTERS.TryGetValue(GameState.levelAir, out var aboveChar)) {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("aboveGround") + GameState.text.GetTileName(GameState.levelAir) + " " + aboveChar, Constant.INTERACT, 18, GameState.screenHeight - 5);
            } else {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("aboveGround") + GameState.text.GetTileName(GameState.levelAir), Constant.INTERACT, 18, GameState.screenHeight - 5);
            }

            if (Constant.STRUCTURE_CHARACTERS.TryGetValue(GameState.levelGround, out var groundChar)) {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("onGround") + GameState.text.GetTileName(GameState.levelGround) + " " + groundChar, Constant.INTERACT, 18, GameState.screenHeight - 3);
            } else {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("onGround") + GameState.text.GetTileName(GameState.levelGround), Constant.INTERACT, 18, GameState.screenHeight - 3);
            }
        }

        /// <summary>
        /// Lists every BUILD_MENU template one per row from row 3, with arrows on both sides of row
        /// 3 + buildChoice marking the choice. Entries end at row 2 + length and the instructions
        /// sit at row 4 + length, leaving one blank row, inside a box whose bottom is row 6 +
        /// length.
        /// </summary>
        private static void DrawBuildMenu() {
            GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 24, 1, GameState.screenWidth, 6 + Constant.BUILD_MENU.Length);

            GeneralDrawUtil.DrawCharacter(4, '→', GameState.screenWidth - 23, 3 + GameState.buildChoice);
            GeneralDrawUtil.DrawCharacter(4, '←', GameState.screenWidth - 3, 3 + GameState.buildChoice);

            GeneralDrawUtil.DrawText(GameState.text.GetText("buildMenu"), GameState.screenWidth - 23, 2, 'u');
            var buildIndex = 0;
            foreach (var template in Constant.BUILD_MENU) {
                if (Constant.STRUCTURE_CHARACTERS.TryGetValue(template.tile, out var templateChar)) {
                    GeneralDrawUtil.DrawText(templateChar + " " + GameState.text.GetTileName(template.tile), GameState.screenWidth - 22, 3 + buildIndex);
                } else {
                    GeneralDrawUtil.DrawText(GameState.text.GetTileName(template.tile), GameState.screenWidth - 22, 3 + buildIndex);
                }

                buildIndex++;
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("buildMenuInstructions"), GameState.screenWidth - 23, 4 + Constant.BUILD_MENU.GetLength(0));
        }

        /// <summary>
        /// Shows the selected template's cost; buildChoice indexes BUILD_MENU directly, so it must
        /// lie within the array. Each resources row holds a resource id in column 0 and the
        /// required amount in column 1, shown as held/required, for example (3/10). Rows start at 3
        /// and the instructions are on row 10.
        /// </summary>
        private static void DrawBuildOverview() {
            var template = Constant.BUILD_MENU[GameState.buildChoice];

            GeneralDrawUtil.DrawBox(6, 0, 1, 30, 20);
            if (Constant.STRUCTURE_CHARACTERS.TryGetValue(template.tile, out var templateChar)) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("build") + GameState.text.GetTileName(template.tile) + " " + templateChar, 1, 2);
            } else {
                GeneralDrawUtil.DrawText(GameState.text.GetText("build") + GameState.text.GetTileName(template.tile), 1, 2);
            }

            for (var i = 0; i < template.resources.GetLength(0); i++) {
                GeneralDrawUtil.DrawText(GameState.text.GetResourceName(template.resources[i, 0]) + " (" + InventoryUtil.GetAmount(GameState.inventory, template.resources[i, 0]) + "/" + template.resources[i, 1] + ")", 2, 3 + i);
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("buildInstructions"), 1, 10);

            // The picture box appears only for tiles that have an entry in BUILDING_IMAGES.
            if (Constant.BUILDING_IMAGES.TryGetValue(template.tile, out var image)) {
                GeneralDrawUtil.DrawBox(0, 1, 11, 19, 19);
                ImageDrawUtil.DrawImage(image, 2, 12);
            }
        }
    }
}
