/*
 * Draws the view inside the current star system each frame, one layer at a time. The layers are
 * wrapped background stars, dust, the central body, lines from type-6 entities to their targets,
 * the entities, particles, the ship arrow at screen centre, and the UI panels. A world position
 * becomes a screen position by subtracting the ship's system position and adding the screen
 * middle, so the ship stays centred while everything else moves. Later layers cover earlier ones,
 * so the order of calls in Draw decides what overlaps what.
 */
using System;

namespace Startron
{
    class SystemRendering
    {

        /// <summary>
        /// Generated once for the class and shared by every frame. It is indexed [x, y], where 0 is
        /// empty and other values select a star colour.
        /// </summary>
        private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth, GameState.screenHeight);

        public static void Draw()
        {
            // Fetched once per frame and passed to each layer, so every layer draws the same
            // system.
            System inSystem = GameUtil.GetCurrentSystem();

            DrawStars();
            DrawDustParticles();
            DrawCentre(inSystem);
            DrawEntityExtras(inSystem);
            DrawEntities(inSystem);
            DrawParticles();
            // The ship is drawn after entities and particles so it covers them; only the UI is
            // drawn over it.
            GeneralDrawUtil.DrawCharacter(15, GeneralDrawUtil.GetArrow12(GameState.shipDirection), GameState.midScreenX, GameState.midScreenY);
            DrawUi(inSystem);
        }

        private static void DrawStars()
        {
            for (short x = 0; x < GameState.screenWidth; x++)
            {
                for (short y = 0; y < GameState.screenHeight; y++)
                {
                    if (stars[x, y] > 0)
                    {
                        // Stars scroll against the ship's movement and are also shifted by the
                        // current system index, so each system shows the same field at a different
                        // offset. For example, with a width of 80, x 5, inSystem 3 and systemPosX
                        // 20, the result is -12, which wraps to 68.
                        int displayX = x + GameState.inSystem - GameState.systemPosX;
                        int displayY = y + GameState.inSystem - GameState.systemPosY;

                        // These loops add or subtract whole screen sizes until the coordinate is
                        // back in range, so a star leaving one edge reappears at the opposite
                        // edge.
                        while (displayX < 0)
                        {
                            displayX += GameState.screenWidth;
                        }

                        while (displayX >= GameState.screenWidth)
                        {
                            displayX -= GameState.screenWidth;
                        }

                        while (displayY < 0)
                        {
                            displayY += GameState.screenHeight;
                        }

                        while (displayY >= GameState.screenHeight)
                        {
                            displayY -= GameState.screenHeight;
                        }

                        // Star value 1 draws in colour 15, value 2 in colour 7, and any other
                        // non-zero value in colour 8.
                        GeneralDrawUtil.DrawCharacter(stars[x, y] == 1 ? (short)15 : stars[x, y] == 2 ? (short)7 : (short)8, 0, '·', displayX, displayY);
                    }
                }
            }
        }

        private static void DrawDustParticles()
        {
            foreach (DustParticle particle in GameState.dustParticles)
            {
                // Null slots and spent particles, with ticks of 0 or below, are skipped.
                if (particle != null && particle.ticks > 0)
                {
                    // The particle position is cast to int and then mapped to the screen with the
                    // same offset used for entities.
                    GeneralDrawUtil.DrawCharacter(particle.colour, '•', GameState.midScreenX + (int)particle.x - GameState.systemPosX, GameState.midScreenY + (int)particle.y - GameState.systemPosY);
                }
            }
        }

        private static void DrawCentre(System inSystem)
        {
            // The central body sits at the world origin, so its screen position is the negated
            // ship position plus the screen middle. At systemPos (0, 0) it appears at mid-screen.
            int compensatedX = 0 - GameState.systemPosX + GameState.midScreenX;
            int compensatedY = 0 - GameState.systemPosY + GameState.midScreenY;

            SpaceDrawUtil.DrawCentre(inSystem.type, compensatedX, compensatedY, GameState.centreScale);
        }

        private static void DrawEntityExtras(System inSystem)
        {
            // This runs before DrawEntities so that the entities cover the ends of these lines.
            if (inSystem.entities.Length != 0)
            {
                for (int i = 0; i < inSystem.entities.Length; i++)
                {
                    Entity entity = inSystem.entities[i];

                    if (entity != null)
                    {
                        // Only type 6 entities that have a target get a line from their own screen
                        // position to the target's.
                        if (entity.type == 6)
                        {
                            if (entity.target != null)
                            {
                                int compensatedX = entity.x - GameState.systemPosX + GameState.midScreenX;
                                int compensatedY = entity.y - GameState.systemPosY + GameState.midScreenY;

                                int toCompensatedX = entity.target.x - GameState.systemPosX + GameState.midScreenX;
                                int toCompensatedY = entity.target.y - GameState.systemPosY + GameState.midScreenY;

                                GeneralDrawUtil.DrawLine(4, compensatedX, compensatedY, toCompensatedX, toCompensatedY);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawEntities(System inSystem)
        {
            // In systems of type 8, 9 and 10, bodies are drawn as flat filled circles. All other
            // system types get spheres that use entity.angle.
            bool isSpace = (inSystem.type != 9) &&
            (inSystem.type != 8) &&
            (inSystem.type != 10);

            if (inSystem.entities.Length != 0)
            {
                for (int i = 0; i < inSystem.entities.Length; i++)
                {
                    Entity entity = inSystem.entities[i];

                    if (entity != null)
                    {
                        int compensatedX = entity.x - GameState.systemPosX + GameState.midScreenX;
                        int compensatedY = entity.y - GameState.systemPosY + GameState.midScreenY;

                        // The targeted entity gets a line from the ship. It is skipped when the
                        // entity is exactly at mid-screen, where the line would have no length.
                        if (i == GameState.targetEntity)
                        {
                            if (compensatedX != GameState.midScreenX || compensatedY != GameState.midScreenY)
                            {
                                GeneralDrawUtil.DrawLine(10, GameState.midScreenX, GameState.midScreenY, compensatedX, compensatedY);
                            }
                        }

                        switch (entity.type)
                        {
                            case 2:
                                // A filled circle marks the entity the last transmission came
                                // from, matched by both system index and entity index. Its size
                                // argument is 9 against the body's 7; types 3 and 4 use 11 and 13
                                // against 9 and 11.
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                                {
                                    SpaceDrawUtil.DrawFilledCircle(1, compensatedX, compensatedY, 9);
                                }

                                if (isSpace)
                                {
                                    SpaceDrawUtil.DrawSphere(7, 8, compensatedX, compensatedY, 7, entity.angle);
                                }
                                else
                                {
                                    SpaceDrawUtil.DrawFilledCircle(8, compensatedX, compensatedY, 7);
                                }

                                // The name is drawn one cell down and to the right of the centre.
                                GeneralDrawUtil.DrawColouredText(entity.name, 10, compensatedX + 1, compensatedY + 1);
                                break;
                            case 3:
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                                {
                                    SpaceDrawUtil.DrawFilledCircle(1, compensatedX, compensatedY, 11);
                                }

                                if (isSpace)
                                {
                                    // The sub-type picks the sphere arguments, and 4 draws an egg
                                    // instead. Any other value, including 0, uses the default
                                    // arguments.
                                    switch (entity.subType)
                                    {
                                        case 1:
                                            SpaceDrawUtil.DrawSphere(14, 6, compensatedX, compensatedY, 9, entity.angle);
                                            break;
                                        case 2:
                                            SpaceDrawUtil.DrawSphere(13, 5, compensatedX, compensatedY, 9, entity.angle);
                                            break;
                                        case 3:
                                            SpaceDrawUtil.DrawSphere(7, 8, compensatedX, compensatedY, 9, entity.angle);
                                            break;
                                        case 4:
                                            SpaceDrawUtil.DrawEgg(7, 14, compensatedX, compensatedY, 9, entity.angle);
                                            break;
                                        default:
                                            SpaceDrawUtil.DrawSphere(12, 4, compensatedX, compensatedY, 9, entity.angle);
                                            break;
                                    }
                                }
                                else
                                {
                                    SpaceDrawUtil.DrawFilledCircle(4, compensatedX, compensatedY, 9);
                                }

                                GeneralDrawUtil.DrawColouredText(entity.name, 10, compensatedX + 1, compensatedY + 1);
                                break;
                            case 4:
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                                {
                                    SpaceDrawUtil.DrawFilledCircle(1, compensatedX, compensatedY, 13);
                                }

                                if (isSpace)
                                {
                                    SpaceDrawUtil.DrawSphere(10, 2, compensatedX, compensatedY, 11, entity.angle);
                                }
                                else
                                {
                                    SpaceDrawUtil.DrawFilledCircle(2, compensatedX, compensatedY, 11);
                                }

                                // Type 4 also gets a ring of '≡' with size 19, and its name uses
                                // 15 instead of 10.
                                SpaceDrawUtil.DrawCircle(15, 0, compensatedX, compensatedY, 19, '≡');
                                GeneralDrawUtil.DrawColouredText(entity.name, 15, compensatedX + 1, compensatedY + 1);
                                break;
                            case 8:
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                                {
                                    // For types 8 and 9 the transmission marker is four arrows
                                    // around the whole body: five cells left, 16 right, and three
                                    // rows above and below.
                                    GeneralDrawUtil.DrawCharacter(1, '►', compensatedX - 5, compensatedY);
                                    GeneralDrawUtil.DrawCharacter(1, '◄', compensatedX + 16, compensatedY);
                                    GeneralDrawUtil.DrawCharacter(1, '▼', compensatedX, compensatedY - 3);
                                    GeneralDrawUtil.DrawCharacter(1, '▲', compensatedX, compensatedY + 3);
                                }

                                // A head is followed by four segments every 3 columns. Each
                                // segment's row is offset by the sine of wormAngle plus 30° per
                                // segment, so the offset stays within -1..1 and the body waves as
                                // wormAngle changes. Adding 0.5 before the int cast rounds to the
                                // nearest row when the sum is non-negative. For example, wormAngle
                                // 60 gives sin 90° = 1 for the first segment, so y + 1.5 becomes y
                                // + 1.
                                SpaceDrawUtil.DrawSphere(12, 4, compensatedX, compensatedY, 3, entity.angle);
                                SpaceDrawUtil.DrawSphere(12, 4, compensatedX + 3, (int)(compensatedY + Math.Sin((GameState.wormAngle + 30.0f) * (Math.PI / 180)) + 0.5), 2, entity.angle);
                                SpaceDrawUtil.DrawSphere(12, 4, compensatedX + 6, (int)(compensatedY + Math.Sin((GameState.wormAngle + 60.0f) * (Math.PI / 180)) + 0.5), 2, entity.angle);
                                SpaceDrawUtil.DrawSphere(12, 4, compensatedX + 9, (int)(compensatedY + Math.Sin((GameState.wormAngle + 90.0f) * (Math.PI / 180)) + 0.5), 2, entity.angle);
                                SpaceDrawUtil.DrawSphere(12, 4, compensatedX + 12, (int)(compensatedY + Math.Sin((GameState.wormAngle + 120.0f) * (Math.PI / 180)) + 0.5), 2, entity.angle);
                                // Two arrows sit just left of the head, at rows y-1 and y.
                                GeneralDrawUtil.DrawCharacter(7, 0, '◄', compensatedX - 3, compensatedY - 1);
                                GeneralDrawUtil.DrawCharacter(7, 0, '◄', compensatedX - 3, compensatedY);
                                break;
                            case 9:
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                                {
                                    GeneralDrawUtil.DrawCharacter(1, '►', compensatedX - 5, compensatedY);
                                    GeneralDrawUtil.DrawCharacter(1, '◄', compensatedX + 16, compensatedY);
                                    GeneralDrawUtil.DrawCharacter(1, '▼', compensatedX, compensatedY - 3);
                                    GeneralDrawUtil.DrawCharacter(1, '▲', compensatedX, compensatedY + 3);
                                }

                                // Uses the same layout as type 8, but with wormHoleAngle, a 10°
                                // step and larger middle segments. A '☼' at column +3 switches
                                // between colours 3 and 9 with GameState.flash.
                                SpaceDrawUtil.DrawSphere(8, 5, compensatedX, compensatedY, 2, entity.angle);
                                SpaceDrawUtil.DrawSphere(8, 9, compensatedX + 3, (int)(compensatedY + Math.Sin((GameState.wormHoleAngle + 10.0f) * (Math.PI / 180)) + 0.5), 3, entity.angle);
                                SpaceDrawUtil.DrawSphere(8, 5, compensatedX + 6, (int)(compensatedY + Math.Sin((GameState.wormHoleAngle + 20.0f) * (Math.PI / 180)) + 0.5), 3, entity.angle);
                                GeneralDrawUtil.DrawCharacter(GameState.flash ? (short)3 : (short)9, '☼', compensatedX + 3, (int)(compensatedY + Math.Sin((GameState.wormHoleAngle + 20.0f) * (Math.PI / 180)) + 0.5));
                                SpaceDrawUtil.DrawSphere(8, 9, compensatedX + 9, (int)(compensatedY + Math.Sin((GameState.wormHoleAngle + 30.0f) * (Math.PI / 180)) + 0.5), 2, entity.angle);
                                SpaceDrawUtil.DrawSphere(8, 5, compensatedX + 12, (int)(compensatedY + Math.Sin((GameState.wormHoleAngle + 40.0f) * (Math.PI / 180)) + 0.5), 2, entity.angle);
                                break;
                            default:
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                                {
                                    GeneralDrawUtil.DrawCharacter(1, '►', compensatedX - 1, compensatedY);
                                    GeneralDrawUtil.DrawCharacter(1, '◄', compensatedX + 1, compensatedY);
                                    GeneralDrawUtil.DrawCharacter(1, '▼', compensatedX, compensatedY - 1);
                                    GeneralDrawUtil.DrawCharacter(1, '▲', compensatedX, compensatedY + 1);
                                }

                                // When the type is missing from ENTITY_CHARACTERS, TryGetValue
                                // leaves entityChar as the default char.
                                Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out char entityChar);
                                GeneralDrawUtil.DrawCharacter(15, entityChar, compensatedX, compensatedY);
                                GeneralDrawUtil.DrawColouredText(entity.name, 10, compensatedX + 1, compensatedY + 1);
                                break;
                        }
                    }
                }
            }
        }

        private static void DrawParticles()
        {
            foreach (Particle particle in GameState.particles)
            {
                if (particle != null && particle.ticks > 0)
                {
                    // Particles with dir 8 switch to lowColour for their last ticks, when ticks is
                    // 1 to 3. All other particles keep their colour throughout.
                    if (particle.dir == 8)
                    {
                        GeneralDrawUtil.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, '■', GameState.midScreenX + particle.x - GameState.systemPosX, GameState.midScreenY + particle.y - GameState.systemPosY);
                    }
                    else
                    {
                        GeneralDrawUtil.DrawCharacter(particle.colour, '■', GameState.midScreenX + particle.x - GameState.systemPosX, GameState.midScreenY + particle.y - GameState.systemPosY);
                    }
                }
            }
        }

        private static void DrawUi(System inSystem)
        {
            // Colour
            switch (inSystem.flag)
            {
                case 0:
                    break;
                case 1:
                    GeneralDrawUtil.DrawCharacter(1, 0, '♦', 0, 0);
                    break;
                case 2:
                    GeneralDrawUtil.DrawCharacter(2, 0, '♦', 0, 0);
                    break;
                case 3:
                    GeneralDrawUtil.DrawCharacter(4, 0, '♦', 0, 0);
                    break;
                case 4:
                    GeneralDrawUtil.DrawCharacter(3, 0, '♦', 0, 0);
                    break;
                case 5:
                    GeneralDrawUtil.DrawCharacter(5, 0, '♦', 0, 0);
                    break;
                case 6:
                    GeneralDrawUtil.DrawCharacter(6, 0, '♦', 0, 0);
                    break;
                case 7:
                    GeneralDrawUtil.DrawCharacter(15, 0, '♦', 0, 0);
                    break;
            }

            // Name
            switch (inSystem.type)
            {
                case 6:
                    // The name moves one column right whenever flag is positive, leaving room for
                    // the diamond. The suffix depends on the system type: 6, 8, 10, or any other.
                    GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("binarySystem"), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
                case 8:
                    GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("nebula"), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
                case 10:
                    GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("wormHole"), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
                default:
                    GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("system"), inSystem.flag > 0 ? 1 : 0, 0);
                    break;
            }


            // Entities
            if (inSystem.entities.Length != 0)
            {
                // Panel width follows the longest entity name, with a minimum of 5. Null slots are
                // ignored for width but still count in the height of entities.Length * 2 + 2, so
                // entity i always keeps row 2 + 2i.
                int padding = 5;

                foreach (Entity entity in inSystem.entities)
                {
                    if (entity != null)
                    {
                        if (entity.name.Length > padding)
                        {
                            padding = entity.name.Length;
                        }
                    }
                }

                // For example, a width of 80 and a longest name of 8 give a box from column 65 to
                // 79.
                GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 7 - padding, 1, GameState.screenWidth - 1, inSystem.entities.Length * 2 + 2);

                for (int i = 0; i < inSystem.entities.Length; i++)
                {
                    Entity entity = inSystem.entities[i];

                    if (entity != null)
                    {
                        Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out char entityChar);
                        // Each entry is the entity's map character, a space and its name,
                        // right-aligned.
                        string entityNameFull = entityChar + " " + entity.name;

                        // The transmission entry is bracketed by arrows and shifted one column
                        // left, so the closing arrow fits at screenWidth-4.
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                        {
                            GeneralDrawUtil.DrawCharacter(1, '►', GameState.screenWidth - 5 - entityNameFull.Length, 2 + (i * 2));
                            GeneralDrawUtil.DrawCharacter(1, '◄', GameState.screenWidth - 4, 2 + (i * 2));

                            GeneralDrawUtil.DrawRightText(entityNameFull, GameState.screenWidth - 5, 2 + (i * 2));
                        }
                        else
                        {
                            GeneralDrawUtil.DrawRightText(entityNameFull, GameState.screenWidth - 4, 2 + (i * 2));
                        }

                        // The targeted entry gets arrows at the panel's inner edges. They are
                        // placed from padding, so they line up on every row.
                        if (GameState.targetEntity == i)
                        {
                            GeneralDrawUtil.DrawCharacter(4, '→', GameState.screenWidth - 6 - padding, 2 + (i * 2));
                            GeneralDrawUtil.DrawCharacter(4, '←', GameState.screenWidth - 3, 2 + (i * 2));
                        }
                    }
                }

                // targetEntity must be a valid index into entities, and -1 means no target, which
                // skips the panel. The panel opens only when at least one rating is above zero.
                if (GameState.targetEntity > -1)
                {
                    Entity entity = inSystem.entities[GameState.targetEntity];

                    if (entity != null)
                    {
                        if (entity.ratingScience > 0 || entity.ratingTourism > 0 || entity.ratingProduction > 0)
                        {
                            GeneralDrawUtil.DrawBox(6, 0, 2, 40, 10);
                            GeneralDrawUtil.DrawText(entity.name, 1, 3);
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("science"), 12, 5);
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("tourism"), 12, 6);
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("production"), 12, 7);

                            GeneralDrawUtil.DrawBox(0, 13, 4, 39, 9);

                            // Each bar draws one block per started 10 points. For example, rating
                            // 25 runs i = 0, 10, 20 and draws three blocks at columns 13 to 15.
                            for (short i = 0; i < entity.ratingScience; i += 10)
                            {
                                GeneralDrawUtil.DrawCharacter(9, 0, '■', 13 + i / 10, 5);
                            }

                            for (short i = 0; i < entity.ratingTourism; i += 10)
                            {
                                GeneralDrawUtil.DrawCharacter(13, 0, '■', 13 + i / 10, 6);
                            }

                            for (short i = 0; i < entity.ratingProduction; i += 10)
                            {
                                GeneralDrawUtil.DrawCharacter(10, 0, '■', 13 + i / 10, 7);
                            }
                        }
                    }
                }
            }

            // Bottom-left controls box. Its rows are fixed two apart, so a hidden option leaves a
            // gap instead of moving the others up.
            GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 15, 16, GameState.screenHeight);

            // Addon id 2 shows the wormhole-travel entry, and id 1 shows the grabber entry.
            if (AttributeUtil.Contains(GameState.addons, 2))
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("wormHoleTravel"), 1, GameState.screenHeight - 14, 'h');
            }

            if (AttributeUtil.Contains(GameState.addons, 1))
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("grabber"), 1, GameState.screenHeight - 12, 'g');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("flag"), 1, GameState.screenHeight - 10, 'f');

            // Zoom-in appears only while bodyAvailable is set, and music only when
            // ProgramUtil.isWindows is true.
            if (GameState.bodyAvailable)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("zoomIn"), 1, GameState.screenHeight - 8, 'i');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("zoomOut"), 1, GameState.screenHeight - 6, 'o');

            if (ProgramUtil.isWindows)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

            // A second box to the right lists the select and go-to-entity entries.
            GeneralDrawUtil.DrawBox(1, 18, GameState.screenHeight - 4, 34, GameState.screenHeight);
            GeneralDrawUtil.DrawText(GameState.text.GetText("select"), 19, GameState.screenHeight - 3);
            GeneralDrawUtil.DrawText(GameState.text.GetText("goToEntity"), 19, GameState.screenHeight - 2, 'g');
        }
    }
}
