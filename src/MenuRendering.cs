/*
 * Renders the main menu over a drifting starfield. The static constructor fills a screen-sized
 * star grid once, and Draw paints that field first and the menu second, so menu items cover any
 * star beneath them. The menu reads its state from GameState and from the status of the save and
 * generation tasks in WriteUtil. While that work runs, it draws some buttons with a different
 * argument and without their letter.
 */
using System;
using System.Threading.Tasks;

namespace Startron
{
    class MenuRendering
    {
        /// <summary>
        /// Star grid indexed [x, y]. A value of 0 means empty, 1–3 are common stars and 4 is a rare
        /// one.
        /// </summary>
        private static readonly byte[,] stars;
        private static readonly Random random;
        /// <summary>
        /// Offsets of the developer drawing grid from the top-left corner of the screen, in
        /// character cells.
        /// </summary>
        private const int DRAW_PAD_X = 24;
        private const int DRAW_PAD_Y = 12;

        static MenuRendering()
        {
            stars = new byte[GameState.screenWidth, GameState.screenHeight];
            random = new Random();

            for (short x = 0; x < GameState.screenWidth; x++)
            {
                for (short y = 0; y < GameState.screenHeight; y++)
                {
                    // Next(50) returns 0–49, so values 1, 2 and 3 each land in a cell with a
                    // chance of 1 in 50. Value 4 also needs a second 1-in-50 roll, which makes it
                    // 1 in 2500 overall.
                    switch (random.Next(50))
                    {
                        case (0):
                            stars[x, y] = 1;
                            break;
                        case (1):
                            stars[x, y] = 2;
                            break;
                        case (2):
                            stars[x, y] = 3;
                            break;
                        case (3):
                            if (random.Next(50) == 0)
                            {
                                stars[x, y] = 4;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public static void Draw()
        {
            DrawStars();
            DrawMenu();
        }

        private static void DrawStars()
        {
            // Starts at 100 and rises by one for each star found. Each star therefore divides the
            // scroll by a different amount, and later stars in column order drift more slowly.
            int speed = 100;

            for (int x = 0; x < GameState.screenWidth; x++)
            {
                for (int y = 0; y < GameState.screenHeight; y++)
                {
                    if (stars[x, y] > 0)
                    {
                        speed++;

                        // The offset grows with menuStarsX and shrinks with speed. With menuStarsX
                        // at 50, the first star (speed 101) shifts by about 99 cells before the
                        // modulo, while a star with speed 200 shifts by 50.
                        float displayX = x - (200 * GameState.menuStarsX / speed % GameState.screenWidth);
                        float displayY = y;

                        // The subtraction can push displayX outside 0..screenWidth-1, and these
                        // loops wrap it back in. displayY equals y, which is already in range, so
                        // its loops leave it unchanged.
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

                        // Values 1 and 2 use the scrolled position. Values 3 and 4 are drawn at
                        // their own cell, so they stay still while the others move.
                        switch (stars[x, y])
                        {
                            case (1):
                                GeneralDrawUtil.DrawCharacter(15, 0, '·', (int)displayX, (int)displayY);
                                break;
                            case (2):
                                GeneralDrawUtil.DrawCharacter(7, 0, '·', (int)displayX, (int)displayY);
                                break;
                            case (3):
                                GeneralDrawUtil.DrawCharacter(8, 0, '·', x, y);
                                break;
                            case (4):
                                GeneralDrawUtil.DrawCharacter(5, 0, '·', x, y);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        private static void DrawMenu()
        {
            // The four title images are placed from the right edge at screenWidth-65, -49, -33 and
            // -17, each 16 columns right of the previous one.
            ImageDrawUtil.DrawImage(Resource.title1, GameState.screenWidth - 43 - 22, 1);
            ImageDrawUtil.DrawImage(Resource.title2, GameState.screenWidth - 31 - 18, 1);
            ImageDrawUtil.DrawImage(Resource.title3, GameState.screenWidth - 19 - 14, 1);
            ImageDrawUtil.DrawImage(Resource.title4, GameState.screenWidth - 7 - 10, 1);

            // Credits are right-aligned to the last column, and the bottom line joins credits1 and
            // credits2 with a space.
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("credits1") + " " + GameState.text.GetText("credits2"), GameState.screenWidth - 1, GameState.screenHeight - 1);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("credits3"), GameState.screenWidth - 1, GameState.screenHeight - 4);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("credits4"), GameState.screenWidth - 1, GameState.screenHeight - 3);
            GeneralDrawUtil.DrawText("v0.69", 0, GameState.screenHeight - 1);

            if (GameState.squished)
            {
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("squishedHelp1"), GameState.midScreenX, GameState.screenHeight - 4);
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("squishedHelp2"), GameState.midScreenX, GameState.screenHeight - 3);
            }

            // When savingTick is zero, the generate or new-game button and the play button carry
            // their letters. Otherwise they get 8 instead of 6 and no letter, except that play
            // keeps its letter when a cosmos exists.
            if (GameState.savingTick == 0)
            {
                if (GameState.cosmosExists)
                {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("regenerate"), 6, 1, GameState.screenHeight - 20, 4, 'g');
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("play"), 6, 1, GameState.screenHeight - 16, 4, 'p');
                }
                else
                {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("newGame"), 6, 1, GameState.screenHeight - 20, 4, 'g');
                }
            }
            else
            {
                if (GameState.cosmosExists)
                {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("regenerate"), 8, 1, GameState.screenHeight - 20, 4);
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("play"), 6, 1, GameState.screenHeight - 16, 4, 'p');
                }
                else
                {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("regenerate"), 8, 1, GameState.screenHeight - 20, 4);
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("play"), 8, 1, GameState.screenHeight - 16, 4);
                }
            }

            // Quit gets 8 and no letter while the save task runs, and 12 with 'q' otherwise.
            if (WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("quit"), 8, 1, GameState.screenHeight - 8, 4);
            }
            else
            {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("quit"), 12, 1, GameState.screenHeight - 8, 4, 'q');
            }

            // The open language list replaces the language button. Its box runs from the button's
            // left edge to the right edge, with entries two rows apart from screenHeight-17, so
            // entry 1 sits at screenHeight-15.
            if (GameState.selectingLanguage)
            {
                GeneralDrawUtil.DrawBox(1, GameState.screenWidth - GameState.text.GetText("language").Length - 11, GameState.screenHeight - 20, GameState.screenWidth - 1, GameState.screenHeight - 8);
                GeneralDrawUtil.DrawText(GameState.text.GetText("language"), GameState.screenWidth - 18, GameState.screenHeight - 19, 'l');

                for (byte i = 0; i < Constant.LANGUAGES.Length; i++)
                {
                    // Arrows on both sides mark the entry at languageSelector.
                    if (i == GameState.languageSelector)
                    {
                        GeneralDrawUtil.DrawCharacter(4, '→', GameState.screenWidth - 18, GameState.screenHeight + (i * 2) - 17);
                        GeneralDrawUtil.DrawCharacter(4, '←', GameState.screenWidth - 2, GameState.screenHeight + (i * 2) - 17);
                    }

                    GeneralDrawUtil.DrawRightText(GameState.text.GetText(Constant.LANGUAGES[i]), GameState.screenWidth - 3, GameState.screenHeight + (i * 2) - 17);
                }
            }
            else
            {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("language"), 6, GameState.screenWidth - GameState.text.GetText("language").Length - 11, GameState.screenHeight - 20, 4, 'l');
            }

            // Only one status label is shown, and generation takes precedence over saving when
            // both tasks run.
            if (WriteUtil.generationThread.Status == TaskStatus.Running)
            {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("generating"), 1, 1, 1, 4);
            }
            else if (WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("saving"), 1, 1, 1, 4);
            }

            // Developer mode draws a colour test and a box around the 16 by 12 picture, with each
            // cell drawn as a full block in its own value. It also draws an arrow in column 0 at
            // row 10 + drawColour and a cursor at the grid-relative cursor position.
            if (GameState.devMode)
            {
                ImageDrawUtil.DrawColourTest();
                GeneralDrawUtil.DrawBox(15, 23, 11, 41, 25);

                for (int x = 0; x < 16; x++)
                {
                    for (int y = 0; y < 12; y++)
                    {
                        GeneralDrawUtil.DrawCharacter(GameState.picture[x, y], GameState.picture[x, y], '█', DRAW_PAD_X + x, DRAW_PAD_Y + y);
                    }
                }

                GeneralDrawUtil.DrawCharacter(4, 0, '→', 0, 10 + GameState.drawColour);
                GeneralDrawUtil.DrawCharacter(15, '►', DRAW_PAD_X + GameState.cursorX, DRAW_PAD_Y + GameState.cursorY);
            }

            if (GameState.itemMode)
            {
                // Item previews are laid out seven per row, 17 columns and 7 rows apart. Null
                // entries take no slot, so itemCount 8 lands at (17, 7).
                int itemMax = 7;
                int itemCount = 0;

                for (int i = 0; i < Resource.items.Length; i++)
                {
                    if (Resource.items[i] != null)
                    {
                        ImageDrawUtil.DrawImage(Resource.items[i], 17 * (itemCount % itemMax), 7 * (itemCount / itemMax));

                        itemCount++;
                    }
                }
            }

            if (GameState.message != null)
            {
                GeneralDrawUtil.DrawButton(GameState.message, 9, 1, 5, 4);
            }

            // Message and warning share one position. The warning is drawn second, so it covers
            // the message when both are set.
            if (GameState.warning != null)
            {
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 1, 5, 4);
            }
        }
    }
}
