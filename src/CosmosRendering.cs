/*
 * Renders the zoomed-out map of star systems: a wrapping star field, a galaxy image, lines between
 * linked systems, system glyphs and flags, the ship marker and a small UI. Draw runs these steps
 * in order, so later ones overwrite earlier cells. Every position uses one mapping, screen x = (x
 * - cosmosPosX) * 4 + midScreenX and screen y = (y - cosmosPosY) * 2 + midScreenY, so one map unit
 * spans four columns and two rows. Pan offset, current system and flags are read from GameState.
 */
namespace Startron {
    class CosmosRendering {
        /// <summary>
        /// The star field is exactly one screen in size; DrawStars wraps it so it tiles as the view
        /// pans.
        /// </summary>
        private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth, GameState.screenHeight);

        public static void Draw() {
            DrawStars();
            DrawSystems();
            DrawFlags();
            DrawEntities();
            DrawUi();
        }

        private static void DrawStars() {
            // counter goes up once per column and once per cell, so it acts as a fixed pseudo-random
            // value per position. Only one star-field cell in 13 is drawn, and counter also picks that
            // cell's glyph and colour.
            var counter = 0;
            for (short x = 0; x < GameState.screenWidth; x++) {
                counter++;
                for (short y = 0; y < GameState.screenHeight; y++) {
                    counter++;
                    if (stars[x, y] > 0 && counter % 13 == 0) {
                        var xPos = x - GameState.cosmosPosX;
                        var yPos = y - GameState.cosmosPosY;

                        // These loops wrap the shifted position back onto the screen by whole
                        // widths and heights, so any pan still lands on screen. For example, x 5
                        // with cosmosPosX 12 on an 80-wide screen gives -7, then 73.
                        while (xPos < 0) {
                            xPos += GameState.screenWidth;
                        }

                        while (xPos >= GameState.screenWidth) {
                            xPos -= GameState.screenWidth;
                        }

                        while (yPos < 0) {
                            yPos += GameState.screenHeight;
                        }

                        while (yPos >= GameState.screenHeight) {
                            yPos -= GameState.screenHeight;
                        }

                        // For example, counter 26 picks glyph index 6 ('δ') and colour index 2,
                        // which is colour 7.
                        GeneralDrawUtil.DrawCharacter(GetGalaxyColour(counter % 8), 0, GetGalaxyCharacter(counter % 10), xPos, yPos);
                    }
                }
            }
        }

        /// <summary>
        /// Maps 0 to 9 to a glyph; 0 and any value outside 1–9 give '•'.
        /// </summary>
        private static char GetGalaxyCharacter(int counter) {
            return counter switch {
                1 => '○',
                2 => '§',
                3 => '~',
                4 => '$',
                5 => '∞',
                6 => 'δ',
                7 => 'Θ',
                8 => 'α',
                9 => '*',
                _ => '•',
            };
        }

        /// <summary>
        /// Maps 0 to 7 to a colour number; 0 and values above 7 give 11.
        /// </summary>
        private static short GetGalaxyColour(int counter) {
            return counter switch {
                1 => 15,
                2 => 7,
                3 => 8,
                4 => 6,
                5 => 14,
                6 => 1,
                7 => 9,
                _ => 11,
            };
        }

        /// <summary>
        /// Draws the galaxy first, then every link through DrawLines starting from system 0, then
        /// the system glyphs, so glyphs sit on top of lines.
        /// </summary>
        private static void DrawSystems() {
            SpaceDrawUtil.DrawGalaxy((-GameState.cosmosPosX * 4) + GameState.midScreenX, (-GameState.cosmosPosY * 2) + GameState.midScreenY, 120, GameState.galaxyAngle);
            DrawLines(0, 255);

            var centerSystem = GameUtil.GetCurrentSystem();
            // findCenter is set only when the loop reaches index inSystem. It becomes true when
            // the current system is at the screen centre; otherwise it is false and a colour-10
            // line is drawn from the centre to that system. It then keeps its value, so the
            // neighbour highlights apply to systems from index inSystem onward.
            var findCenter = false;

            for (var i = 0; i < GameState.systemCount; i++) {
                var system = GameState.systems[i];
                var x = ((system.x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var y = ((system.y - GameState.cosmosPosY) * 2) + GameState.midScreenY;

                if (i == GameState.inSystem) {
                    if (x == GameState.midScreenX && y == GameState.midScreenY) {
                        findCenter = true;
                    } else {
                        findCenter = false;
                        GeneralDrawUtil.DrawLine(10, GameState.midScreenX, GameState.midScreenY, x, y);
                    }
                }

                if (findCenter) {
                    // Each neighbour of the current system gets an INTERACT line from the centre
                    // and an arrow one cell down-right of its glyph, showing the direction that
                    // leads there.
                    if (i == centerSystem.n) {
                        GeneralDrawUtil.DrawLine(Constant.INTERACT, GameState.midScreenX, GameState.midScreenY, x, y, Constant.NORTH);
                        GeneralDrawUtil.DrawCharacter(10, '↑', x + 1, y + 1);
                    }

                    if (i == centerSystem.s) {
                        GeneralDrawUtil.DrawLine(Constant.INTERACT, GameState.midScreenX, GameState.midScreenY, x, y, Constant.SOUTH);
                        GeneralDrawUtil.DrawCharacter(10, '↓', x + 1, y + 1);
                    }

                    if (i == centerSystem.e) {
                        GeneralDrawUtil.DrawLine(Constant.INTERACT, GameState.midScreenX, GameState.midScreenY, x, y, Constant.EAST);
                        GeneralDrawUtil.DrawCharacter(10, '→', x + 1, y + 1);
                    }

                    if (i == centerSystem.w) {
                        GeneralDrawUtil.DrawLine(Constant.INTERACT, GameState.midScreenX, GameState.midScreenY, x, y, Constant.WEST);
                        GeneralDrawUtil.DrawCharacter(10, '←', x + 1, y + 1);
                    }
                }

                // The TryGetValue result is ignored, so an unmapped type leaves characters at its
                // default value. The system named by the last transmission passes INTERACT as the
                // second argument instead of 0.
                Constant.SYSTEM_CHARACTERS.TryGetValue(system.type, out var characters);
                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == i) {
                    GeneralDrawUtil.DrawCharacter(15, Constant.INTERACT, characters, x, y);
                } else {
                    GeneralDrawUtil.DrawCharacter(15, 0, characters, x, y);
                }
            }

            // The name label goes one cell down-right of the current system, which here sits at
            // the screen centre.
            if (findCenter) {
                centerSystem = GameUtil.GetCurrentSystem();
                var x = ((centerSystem.x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var y = ((centerSystem.y - GameState.cosmosPosY) * 2) + GameState.midScreenY;
                GeneralDrawUtil.DrawText(centerSystem.name, x + 1, y + 1);
            }
        }

        /// <summary>
        /// Flags 1–7 draw a diamond one row above the system in a colour chosen per flag; any other
        /// flag value draws nothing.
        /// </summary>
        private static void DrawFlags() {
            for (var i = 0; i < GameState.systemCount; i++) {
                var system = GameState.systems[i];
                var x = ((system.x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var y = ((system.y - GameState.cosmosPosY) * 2) + GameState.midScreenY;

                switch (system.flag) {
                    case 1:
                        GeneralDrawUtil.DrawCharacter(1, 0, '♦', x, y - 1);
                        break;
                    case 2:
                        GeneralDrawUtil.DrawCharacter(2, 0, '♦', x, y - 1);
                        break;
                    case 3:
                        GeneralDrawUtil.DrawCharacter(4, 0, '♦', x, y - 1);
                        break;
                    case 4:
                        GeneralDrawUtil.DrawCharacter(3, 0, '♦', x, y - 1);
                        break;
                    case 5:
                        GeneralDrawUtil.DrawCharacter(5, 0, '♦', x, y - 1);
                        break;
                    case 6:
                        GeneralDrawUtil.DrawCharacter(6, 0, '♦', x, y - 1);
                        break;
                    case 7:
                        GeneralDrawUtil.DrawCharacter(15, 0, '♦', x, y - 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Recursively draws each link from systemIndex, skipping excludeDirection, the side the
        /// walk arrived from: a step north recurses with SOUTH excluded, and so on. An index of -1
        /// means no link, and the root call passes 255. Lines from the current system use INTERACT
        /// and others use colour 8. A link into the current system also uses INTERACT and places an
        /// arrow beside this end.
        /// </summary>
        private static void DrawLines(int systemIndex, byte excludeDirection) {
            var system = GameState.systems[systemIndex];
            var color = systemIndex == GameState.inSystem ? Constant.INTERACT : (short) 8;
            var x = ((system.x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
            var y = ((system.y - GameState.cosmosPosY) * 2) + GameState.midScreenY;

            if (excludeDirection != Constant.NORTH && system.n > -1) {
                var nx = ((GameState.systems[system.n].x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var ny = ((GameState.systems[system.n].y - GameState.cosmosPosY) * 2) + GameState.midScreenY;
                if (system.n == GameState.inSystem) {
                    GeneralDrawUtil.DrawLine(Constant.INTERACT, x, y, nx, ny, Constant.NORTH);
                    GeneralDrawUtil.DrawCharacter(10, '↓', x + 1, y + 1);
                } else {
                    GeneralDrawUtil.DrawLine(color, x, y, nx, ny, Constant.NORTH);
                }

                DrawLines(system.n, Constant.SOUTH);
            }

            if (excludeDirection != Constant.SOUTH && system.s > -1) {
                var nx = ((GameState.systems[system.s].x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var ny = ((GameState.systems[system.s].y - GameState.cosmosPosY) * 2) + GameState.midScreenY;
                if (system.s == GameState.inSystem) {
                    GeneralDrawUtil.DrawLine(Constant.INTERACT, x, y, nx, ny, Constant.SOUTH);
                    GeneralDrawUtil.DrawCharacter(10, '↑', x + 1, y + 1);
                } else {
                    GeneralDrawUtil.DrawLine(color, x, y, nx, ny, Constant.SOUTH);
                }

                DrawLines(system.s, Constant.NORTH);
            }

            if (excludeDirection != Constant.EAST && system.e > -1) {
                var nx = ((GameState.systems[system.e].x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var ny = ((GameState.systems[system.e].y - GameState.cosmosPosY) * 2) + GameState.midScreenY;
                if (system.e == GameState.inSystem) {
                    GeneralDrawUtil.DrawLine(Constant.INTERACT, x, y, nx, ny, Constant.EAST);
                    GeneralDrawUtil.DrawCharacter(10, '←', x + 1, y + 1);
                } else {
                    GeneralDrawUtil.DrawLine(color, x, y, nx, ny, Constant.EAST);
                }

                DrawLines(system.e, Constant.WEST);
            }

            if (excludeDirection != Constant.WEST && system.w > -1) {
                var nx = ((GameState.systems[system.w].x - GameState.cosmosPosX) * 4) + GameState.midScreenX;
                var ny = ((GameState.systems[system.w].y - GameState.cosmosPosY) * 2) + GameState.midScreenY;
                if (system.w == GameState.inSystem) {
                    GeneralDrawUtil.DrawLine(Constant.INTERACT, x, y, nx, ny, Constant.WEST);
                    GeneralDrawUtil.DrawCharacter(10, '→', x + 1, y + 1);
                } else {
                    GeneralDrawUtil.DrawLine(color, x, y, nx, ny, Constant.WEST);
                }

                DrawLines(system.w, Constant.EAST);
            }
        }

        private static void DrawEntities() {
            GeneralDrawUtil.DrawCharacter(15, GeneralDrawUtil.GetArrow4(GameState.shipDirection), GameState.midScreenX, GameState.midScreenY);
        }

        /// <summary>
        /// The top-right box is sized from the system name's length so the right-aligned glyph and
        /// name fit. The zoom-in prompt appears only when systemAvailable is set.
        /// </summary>
        private static void DrawUi() {
            var system = GameUtil.GetCurrentSystem();
            GeneralDrawUtil.DrawBox(1, GameState.screenWidth - system.name.Length - 7, 1, GameState.screenWidth - 1, 4);

            Constant.SYSTEM_CHARACTERS.TryGetValue(system.type, out var systemChar);
            GeneralDrawUtil.DrawRightText(systemChar + " " + system.name, GameState.screenWidth - 4, 2);

            GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 11, 16, GameState.screenHeight);
            GeneralDrawUtil.DrawText(GameState.text.GetText("flag"), 1, GameState.screenHeight - 10, 'f');

            if (GameState.systemAvailable) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("zoomIn"), 1, GameState.screenHeight - 8, 'i');
            }

            if (ProgramUtil.isWindows) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');
            GeneralDrawUtil.DrawButton(GameState.text.GetText("pan"), Constant.INTERACT, 18, GameState.screenHeight - 3);
        }
    }
}
