/*
 * Draws non-3D content onto GeneralDrawUtil's console screen: text scenes given as string rows,
 * four-row character animation frames, colour images packed two pixel rows per cell, and a table
 * of the sixteen console colours. DrawImage writes cells of GeneralDrawUtil.screen directly, while
 * the other methods go through DrawCharacter and DrawText. Each method draws at the position it is
 * given, and the methods share no state beyond GeneralDrawUtil's screen and its sizes.
 */
using System;

namespace Startron
{
    class ImageDrawUtil
    {

        /// <summary>
        /// Draws each string as one screen row from column 0, in white on black, so scene[0] lands
        /// on row 0.
        /// </summary>
        public static void DrawScene(string[] scene)
        {
            // A null scene draws nothing.
            if (scene == null) return;

            for (int row = 0; row < scene.Length; row++)
            {
                char[] text = scene[row].ToCharArray();
                for (int xOffset = 0; xOffset < text.Length; xOffset++)
                {
                    // Characters past the screen width are dropped and '₧' is skipped, so a scene
                    // can leave cells untouched. Only the column is checked here; the row index
                    // goes to DrawCharacter as it is.
                    if (xOffset < GeneralDrawUtil.screenWidth && text[xOffset] != '₧')
                        GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, (short)ConsoleColor.Black, text[xOffset], xOffset, row);
                }
            }
        }

        /// <summary>
        /// Draws a six-column, four-row sprite with its top-left cell at (x, y). Frames come in
        /// groups of four, 0 to 3 idle, 4 to 7 attack, 8 to 11 block and 12 to 15 dodge, and 24 and
        /// 25 form a separate pair. Any other value, 16 to 23 included, falls through to the idle
        /// art of frame 0.
        /// </summary>
        public static void DrawCharacterFrame(byte frame, int x, int y)
        {
            switch (frame)
            {
                // In every group of four the face sits to the right on even frames and to the left
                // on odd ones, while the body sits right in the first and last frame and left in
                // the middle two. Stepping 0, 1, 2, 3 therefore sways head and body out of step.
                case 0: //The idle animation
                default:
                    GeneralDrawUtil.DrawText(" ▲__▲ ", x, y + 0);
                    GeneralDrawUtil.DrawText("( °ω°)", x, y + 1);
                    GeneralDrawUtil.DrawText(" |U U|", x, y + 2);
                    GeneralDrawUtil.DrawText("  \\∩_∩", x, y + 3);
                    break;
                case 1:
                    GeneralDrawUtil.DrawText(" ▲__▲ ", x, y + 0);
                    GeneralDrawUtil.DrawText("(°ω° )", x, y + 1);
                    GeneralDrawUtil.DrawText("|U U| ", x, y + 2);
                    GeneralDrawUtil.DrawText("∩_∩/  ", x, y + 3);
                    break;
                case 2:
                    GeneralDrawUtil.DrawText(" ▲__▲ ", x, y + 0);
                    GeneralDrawUtil.DrawText("( °ω°)", x, y + 1);
                    GeneralDrawUtil.DrawText("|U U| ", x, y + 2);
                    GeneralDrawUtil.DrawText("∩_∩/  ", x, y + 3);
                    break;
                case 3:
                    GeneralDrawUtil.DrawText(" ▲__▲ ", x, y + 0);
                    GeneralDrawUtil.DrawText("(°ω° )", x, y + 1);
                    GeneralDrawUtil.DrawText(" |U U|", x, y + 2);
                    GeneralDrawUtil.DrawText("  \\∩_∩", x, y + 3);
                    break;
                // Attack frames swap the ears for a flat top and use block shapes for the body; in
                // frames 5 and 6 the two lower rows are five characters long where the others are
                // six.
                case 4: // The attack animation
                    GeneralDrawUtil.DrawText(" |__| ", x, y + 0);
                    GeneralDrawUtil.DrawText("{ 0_0}", x, y + 1);
                    GeneralDrawUtil.DrawText(" |▄ ▄|", x, y + 2);
                    GeneralDrawUtil.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 5:
                    GeneralDrawUtil.DrawText(" |__| ", x, y + 0);
                    GeneralDrawUtil.DrawText("{0_0 }", x, y + 1);
                    GeneralDrawUtil.DrawText("|▄ ▄|", x, y + 2);
                    GeneralDrawUtil.DrawText("|▄_▄/", x, y + 3);
                    break;
                case 6:
                    GeneralDrawUtil.DrawText(" |__| ", x, y + 0);
                    GeneralDrawUtil.DrawText("{ 0_0}", x, y + 1);
                    GeneralDrawUtil.DrawText("|▄ ▄|", x, y + 2);
                    GeneralDrawUtil.DrawText("|▄_▄/", x, y + 3);
                    break;
                case 7:
                    GeneralDrawUtil.DrawText(" |__| ", x, y + 0);
                    GeneralDrawUtil.DrawText("{0_0 }", x, y + 1);
                    GeneralDrawUtil.DrawText(" |▄ ▄|", x, y + 2);
                    GeneralDrawUtil.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                // Block frames use box-drawing characters and follow the same sway order as the
                // idle group.
                case 8: // The block animation
                    GeneralDrawUtil.DrawText(" ╦__╦ ", x, y + 0);
                    GeneralDrawUtil.DrawText("[ ■■■]", x, y + 1);
                    GeneralDrawUtil.DrawText("║ ¥ ¥║", x, y + 2);
                    GeneralDrawUtil.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 9:
                    GeneralDrawUtil.DrawText(" ╦__╦ ", x, y + 0);
                    GeneralDrawUtil.DrawText("[■■■ ]", x, y + 1);
                    GeneralDrawUtil.DrawText("║¥ ¥ ║", x, y + 2);
                    GeneralDrawUtil.DrawText("╚¥═¥═╝", x, y + 3);
                    break;
                case 10:
                    GeneralDrawUtil.DrawText(" ╦__╦ ", x, y + 0);
                    GeneralDrawUtil.DrawText("[ ■■■]", x, y + 1);
                    GeneralDrawUtil.DrawText("║¥ ¥ ║", x, y + 2);
                    GeneralDrawUtil.DrawText("╚¥═¥═╝", x, y + 3);
                    break;
                case 11:
                    GeneralDrawUtil.DrawText(" ╦__╦ ", x, y + 0);
                    GeneralDrawUtil.DrawText("[■■■ ]", x, y + 1);
                    GeneralDrawUtil.DrawText("║ ¥ ¥║", x, y + 2);
                    GeneralDrawUtil.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                // Dodge frames follow the same order again.
                case 12: // The dodging animation
                    GeneralDrawUtil.DrawText(" ♀__♀ ", x, y + 0);
                    GeneralDrawUtil.DrawText("/ ○_○\\", x, y + 1);
                    GeneralDrawUtil.DrawText("| U U|", x, y + 2);
                    GeneralDrawUtil.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 13:
                    GeneralDrawUtil.DrawText(" ♀__♀ ", x, y + 0);
                    GeneralDrawUtil.DrawText("/○_○ \\", x, y + 1);
                    GeneralDrawUtil.DrawText("|U U |", x, y + 2);
                    GeneralDrawUtil.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 14:
                    GeneralDrawUtil.DrawText(" ♀__♀ ", x, y + 0);
                    GeneralDrawUtil.DrawText("/ ○_○\\", x, y + 1);
                    GeneralDrawUtil.DrawText("|U U |", x, y + 2);
                    GeneralDrawUtil.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 15:
                    GeneralDrawUtil.DrawText(" ♀__♀ ", x, y + 0);
                    GeneralDrawUtil.DrawText("/○_○ \\", x, y + 1);
                    GeneralDrawUtil.DrawText("| U U|", x, y + 2);
                    GeneralDrawUtil.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                // These two frames hold only shaded blocks, so alternating between 24 and 25
                // changes the shading pattern in place.
                case 24: // Limbo pixel animations
                    GeneralDrawUtil.DrawText("░▒▓▓░▓", x, y + 0);
                    GeneralDrawUtil.DrawText("▓▓░▒▓▓", x, y + 1);
                    GeneralDrawUtil.DrawText("░▒▓▓▓░", x, y + 2);
                    GeneralDrawUtil.DrawText("▓▓▒░▓▒", x, y + 3);
                    break;
                case 25:
                    GeneralDrawUtil.DrawText("▓░▓▒▓░", x, y + 0);
                    GeneralDrawUtil.DrawText("▒▓▓░▒▓", x, y + 1);
                    GeneralDrawUtil.DrawText("▓░▓▒▓▒", x, y + 2);
                    GeneralDrawUtil.DrawText("▒▓▓▓░▓", x, y + 3);
                    break;
            }
        }


        /// <summary>
        /// Draws a colour grid indexed [x, y] with its top-left at console cell (x, y), two pixel
        /// rows per cell: the upper pixel becomes the front colour of '▀' and the lower one the
        /// back colour. Image rows 4 and 5 placed at y 3 land on console row 5.
        /// </summary>
        public static void DrawImage(short[,] image, int x, int y)
        {
            // A null image draws a five-line text notice at the same position instead, and nothing
            // else.
            if (image == null)
            {
                GeneralDrawUtil.DrawText("Startron can't read", x, y + 0);
                GeneralDrawUtil.DrawText("any of the images", x, y + 1);
                GeneralDrawUtil.DrawText("or music if they're", x, y + 2);
                GeneralDrawUtil.DrawText("locked away in a", x, y + 3);
                GeneralDrawUtil.DrawText(".zip file", x, y + 4);
                return;
            }

            // image[xi, yi + 1] is read for every even yi, so the image needs an even number of
            // rows.
            int width = image.GetLength(0);
            int height = image.GetLength(1);

            for (int xi = 0; xi < width; xi++)
            {
                for (int yi = 0; yi < height; yi += 2)
                {
                    int ypx = yi / 2;
                    // Cells off the screen are skipped one by one, so an image may hang partly
                    // past any edge and the visible part is still drawn.
                    if (x + xi >= 0 && x + xi < GeneralDrawUtil.screenWidth && y + ypx >= 0 && y + ypx < GeneralDrawUtil.screenHeight)
                        if (image[xi, yi] == image[xi, yi + 1])
                        {
                            // Equal colours use a full block; front and back are both set, so the
                            // cell looks the same whichever colour shows.
                            GeneralDrawUtil.screen[x + xi, y + ypx].Character = '█';
                            GeneralDrawUtil.screen[x + xi, y + ypx].FrontColour = image[xi, yi];
                            GeneralDrawUtil.screen[x + xi, y + ypx].BackColour = image[xi, yi + 1];
                        }
                        else
                        {
                            // Unlike the 3D pixel buffer, colour 16 has no special meaning here
                            // and is copied into the cell like any other value.
                            GeneralDrawUtil.screen[x + xi, y + ypx].Character = '▀';
                            GeneralDrawUtil.screen[x + xi, y + ypx].FrontColour = image[xi, yi];
                            GeneralDrawUtil.screen[x + xi, y + ypx].BackColour = image[xi, yi + 1];
                        }
                }
            }
        }

        // Used to figure out colours. They don't really work as advertised.
        public static void DrawColourTest()
        {
            // Row 10 + n shows ConsoleColor n, 0 to 15: a '◘' in that colour on black at column 1,
            // the same on white at column 2, and from column 4 a hand-written label followed by
            // the enum's number, such as "Red 4" on row 14 for DarkRed.
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Black, (short)ConsoleColor.Black, '◘', 1, 10); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Black, (short)ConsoleColor.White, '◘', 2, 10); GeneralDrawUtil.DrawText("Black " + (short)ConsoleColor.Black, 4, 10);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkBlue, (short)ConsoleColor.Black, '◘', 1, 11); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkBlue, (short)ConsoleColor.White, '◘', 2, 11); GeneralDrawUtil.DrawText("Blue " + (short)ConsoleColor.DarkBlue, 4, 11);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkGreen, (short)ConsoleColor.Black, '◘', 1, 12); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkGreen, (short)ConsoleColor.White, '◘', 2, 12); GeneralDrawUtil.DrawText("Green " + (short)ConsoleColor.DarkGreen, 4, 12);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkCyan, (short)ConsoleColor.Black, '◘', 1, 13); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkCyan, (short)ConsoleColor.White, '◘', 2, 13); GeneralDrawUtil.DrawText("Turquoise " + (short)ConsoleColor.DarkCyan, 4, 13);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkRed, (short)ConsoleColor.Black, '◘', 1, 14); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkRed, (short)ConsoleColor.White, '◘', 2, 14); GeneralDrawUtil.DrawText("Red " + (short)ConsoleColor.DarkRed, 4, 14);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkMagenta, (short)ConsoleColor.Black, '◘', 1, 15); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkMagenta, (short)ConsoleColor.White, '◘', 2, 15); GeneralDrawUtil.DrawText("Purple " + (short)ConsoleColor.DarkMagenta, 4, 15);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, (short)ConsoleColor.Black, '◘', 1, 16); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, (short)ConsoleColor.White, '◘', 2, 16); GeneralDrawUtil.DrawText("Gold " + (short)ConsoleColor.DarkYellow, 4, 16);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Gray, (short)ConsoleColor.Black, '◘', 1, 17); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Gray, (short)ConsoleColor.White, '◘', 2, 17); GeneralDrawUtil.DrawText("Light grey " + (short)ConsoleColor.Gray, 4, 17);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkGray, (short)ConsoleColor.Black, '◘', 1, 18); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkGray, (short)ConsoleColor.White, '◘', 2, 18); GeneralDrawUtil.DrawText("Dark grey " + (short)ConsoleColor.DarkGray, 4, 18);
            // The labels from here on differ from the enum names; Blue, value 9, is shown as "Cyan
            // 9".
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Blue, (short)ConsoleColor.Black, '◘', 1, 19); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Blue, (short)ConsoleColor.White, '◘', 2, 19); GeneralDrawUtil.DrawText("Cyan " + (short)ConsoleColor.Blue, 4, 19);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, (short)ConsoleColor.Black, '◘', 1, 20); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, (short)ConsoleColor.White, '◘', 2, 20); GeneralDrawUtil.DrawText("Mint " + (short)ConsoleColor.Green, 4, 20);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Cyan, (short)ConsoleColor.Black, '◘', 1, 21); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Cyan, (short)ConsoleColor.White, '◘', 2, 21); GeneralDrawUtil.DrawText("Teal " + (short)ConsoleColor.Cyan, 4, 21);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Red, (short)ConsoleColor.Black, '◘', 1, 22); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Red, (short)ConsoleColor.White, '◘', 2, 22); GeneralDrawUtil.DrawText("Pink " + (short)ConsoleColor.Red, 4, 22);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Magenta, (short)ConsoleColor.Black, '◘', 1, 23); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Magenta, (short)ConsoleColor.White, '◘', 2, 23); GeneralDrawUtil.DrawText("Magenta " + (short)ConsoleColor.Magenta, 4, 23);
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Yellow, (short)ConsoleColor.Black, '◘', 1, 24); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Yellow, (short)ConsoleColor.White, '◘', 2, 24); GeneralDrawUtil.DrawText("Beige " + (short)ConsoleColor.Yellow, 4, 24);
            // White on white at column 2 draws the character in the same colour as its background.
            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, (short)ConsoleColor.Black, '◘', 1, 25); GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, (short)ConsoleColor.White, '◘', 2, 25); GeneralDrawUtil.DrawText("White " + (short)ConsoleColor.White, 4, 25);
        }
    }
}
