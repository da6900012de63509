using System;
using System.Text;
using System.Threading;

namespace Startron
{
    /// <summary>
    /// The screen buffer and every text drawing call. Colours are console colours 0-15. Every call
    /// clips to the screen, so callers may draw partly off it. Render sends the changed cells to
    /// the terminal with ANSI codes.
    /// </summary>
    static class GeneralDrawUtil
    {
        /// <summary>
        /// One character cell of the screen.
        /// </summary>
        public struct Cell
        {
            public char Character;
            public short FrontColour;
            public short BackColour;
        }

        private const short TEXT_COLOUR = 15;
        private const short HOTKEY_COLOUR = 14;
        // Render waits so that frames are at least this far apart (about 30 per second).
        private const int FRAME_MILLIS = 33;
        private const string LINE_BREAK = "<br/>";

        // ANSI foreground codes for console colours 0-15; the background code is 10 more.
        private static readonly int[] ANSI_CODES = { 30, 34, 32, 36, 31, 35, 33, 37, 90, 94, 92, 96, 91, 95, 93, 97 };

        public static Cell[,] screen;
        public static int screenWidth;
        public static int screenHeight;

        // What the terminal shows now; null forces a full redraw.
        private static Cell[,] shown;
        private static long lastRender;
        private static readonly StringBuilder output = new StringBuilder();

        public static void CreateScreen(int width, int height)
        {
            screenWidth = width;
            screenHeight = height;
            screen = new Cell[width, height];
            shown = null;
            ClearScreenBuffer();
        }

        /// <summary>
        /// Blanks every cell: a space, white front, black back.
        /// </summary>
        public static void ClearScreenBuffer()
        {
            for (int x = 0; x < screenWidth; x++)
            {
                for (int y = 0; y < screenHeight; y++)
                {
                    screen[x, y].Character = ' ';
                    screen[x, y].FrontColour = TEXT_COLOUR;
                    screen[x, y].BackColour = 0;
                }
            }
        }

        /// <summary>
        /// Writes the cells that changed since the last frame, in one write. Waits first so that
        /// frames come no faster than about 30 per second.
        /// </summary>
        public static void Render()
        {
            long wait = lastRender + FRAME_MILLIS - Environment.TickCount64;
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
            lastRender = Environment.TickCount64;

            bool full = shown == null;
            if (full)
            {
                shown = new Cell[screenWidth, screenHeight];
                output.Append("\x1b[0m\x1b[2J");
            }

            int front = -1;
            int back = -1;
            int cursorX = -1;
            int cursorY = -1;
            for (int y = 0; y < screenHeight; y++)
            {
                for (int x = 0; x < screenWidth; x++)
                {
                    Cell cell = screen[x, y];
                    Cell old = shown[x, y];
                    if (!full && cell.Character == old.Character && cell.FrontColour == old.FrontColour && cell.BackColour == old.BackColour)
                    {
                        continue;
                    }
                    shown[x, y] = cell;

                    if (x != cursorX || y != cursorY)
                    {
                        output.Append("\x1b[").Append(y + 1).Append(';').Append(x + 1).Append('H');
                    }
                    if (cell.FrontColour != front || cell.BackColour != back)
                    {
                        front = cell.FrontColour;
                        back = cell.BackColour;
                        output.Append("\x1b[").Append(AnsiCode(front)).Append(';').Append(AnsiCode(back) + 10).Append('m');
                    }
                    output.Append(cell.Character < ' ' ? ' ' : cell.Character);
                    cursorX = x + 1;
                    cursorY = y;
                }
            }

            if (output.Length > 0)
            {
                Console.Out.Write(output.ToString());
                Console.Out.Flush();
                output.Clear();
            }
        }

        private static int AnsiCode(int colour)
        {
            return ANSI_CODES[colour & 15];
        }

        private static bool OnScreen(int x, int y)
        {
            return x >= 0 && y >= 0 && x < screenWidth && y < screenHeight;
        }

        /// <summary>
        /// Sets the character and front colour; the back colour stays.
        /// </summary>
        public static void DrawCharacter(short colour, char character, int x, int y)
        {
            if (OnScreen(x, y))
            {
                screen[x, y].Character = character == '\0' ? ' ' : character;
                screen[x, y].FrontColour = colour;
            }
        }

        public static void DrawCharacter(short frontColour, short backColour, char character, int x, int y)
        {
            if (OnScreen(x, y))
            {
                screen[x, y].Character = character == '\0' ? ' ' : character;
                screen[x, y].FrontColour = frontColour;
                screen[x, y].BackColour = backColour;
            }
        }

        /// <summary>
        /// Pixel cells of the 3D and texture buffers. A colour above 15 (16 is transparent) leaves
        /// that colour of the cell as it was.
        /// </summary>
        public static void DrawCharacterRaw(short colour, char character, int x, int y)
        {
            if (OnScreen(x, y) && colour >= 0 && colour < 16)
            {
                screen[x, y].Character = character;
                screen[x, y].FrontColour = colour;
            }
        }

        public static void DrawCharacterRaw(short frontColour, short backColour, char character, int x, int y)
        {
            if (OnScreen(x, y))
            {
                screen[x, y].Character = character;
                if (frontColour >= 0 && frontColour < 16)
                {
                    screen[x, y].FrontColour = frontColour;
                }
                if (backColour >= 0 && backColour < 16)
                {
                    screen[x, y].BackColour = backColour;
                }
            }
        }

        /// <summary>
        /// Left-aligned white text that keeps the back colour. The first letter matching the
        /// hotkey, in either case, is drawn in the hotkey colour.
        /// </summary>
        public static void DrawText(string text, int x, int y, char hotkey = '\0')
        {
            DrawTextColoured(text, TEXT_COLOUR, x, y, hotkey);
        }

        /// <summary>
        /// Text centred on column x: it starts at x - length / 2.
        /// </summary>
        public static void DrawCentreText(string text, int x, int y, char hotkey = '\0')
        {
            text ??= "";
            DrawText(text, x - text.Length / 2, y, hotkey);
        }

        /// <summary>
        /// Right-aligned text: its last character is at column x.
        /// </summary>
        public static void DrawRightText(string text, int x, int y)
        {
            text ??= "";
            DrawText(text, x - text.Length + 1, y);
        }

        public static void DrawColouredText(string text, short colour, int x, int y)
        {
            DrawTextColoured(text, colour, x, y, '\0');
        }

        /// <summary>
        /// Lines split on "&lt;br/&gt;", line i on row y + i. Nothing is wrapped.
        /// </summary>
        public static void DrawMultilineText(string text, int x, int y)
        {
            string[] lines = (text ?? "").Split(LINE_BREAK);
            for (int i = 0; i < lines.Length; i++)
            {
                DrawText(lines[i], x, y + i);
            }
        }

        private static void DrawTextColoured(string text, short colour, int x, int y, char hotkey)
        {
            if (text == null || y < 0 || y >= screenHeight)
            {
                return;
            }
            int hotkeyIndex = hotkey == '\0' ? -1 : text.IndexOf(hotkey.ToString(), StringComparison.OrdinalIgnoreCase);
            for (int i = 0; i < text.Length; i++)
            {
                DrawCharacter(i == hotkeyIndex ? HOTKEY_COLOUR : colour, text[i], x + i, y);
            }
        }

        /// <summary>
        /// Filled box of spaces in the given back colour over columns x1..x2-1 and rows y1..y2-1.
        /// </summary>
        public static void DrawBox(short colour, int x1, int y1, int x2, int y2)
        {
            int left = Math.Max(x1, 0);
            int right = Math.Min(x2, screenWidth);
            int top = Math.Max(y1, 0);
            int bottom = Math.Min(y2, screenHeight);
            for (int x = left; x < right; x++)
            {
                for (int y = top; y < bottom; y++)
                {
                    screen[x, y].Character = ' ';
                    screen[x, y].BackColour = colour;
                }
            }
        }

        /// <summary>
        /// A button 3 rows high: the box starts at column x and the text sits padding columns in,
        /// on row y + 1.
        /// </summary>
        public static void DrawButton(string text, short colour, int x, int y, int padding = 1, char hotkey = '\0')
        {
            text ??= "";
            DrawBox(colour, x, y, x + text.Length + 2 * padding, y + 3);
            DrawText(text, x + padding, y + 1, hotkey);
        }

        /// <summary>
        /// A button of several lines split on "&lt;br/&gt;", with one empty row above and below.
        /// </summary>
        public static void DrawMultilineButton(string text, short colour, int x, int y, int padding)
        {
            string[] lines = (text ?? "").Split(LINE_BREAK);
            int width = 0;
            foreach (string line in lines)
            {
                width = Math.Max(width, line.Length);
            }
            DrawBox(colour, x, y, x + width + 2 * padding, y + lines.Length + 2);
            DrawMultilineText(text, x + padding, y + 1);
        }

        /// <summary>
        /// Straight line; the glyph follows the slope (a row is about two columns tall). The back
        /// colour stays.
        /// </summary>
        public static void DrawLine(short colour, int x1, int y1, int x2, int y2)
        {
            int dx = x2 - x1;
            int dy = y2 - y1;
            int across = Math.Abs(dx);
            int down = Math.Abs(dy) * 2;
            char glyph;
            if (across > down * 2)
            {
                glyph = '─';
            }
            else if (down > across * 2)
            {
                glyph = '│';
            }
            else
            {
                glyph = (dx > 0) == (dy > 0) ? '\\' : '/';
            }

            int steps = Math.Max(Math.Abs(dx), Math.Abs(dy));
            for (int i = 0; i <= steps; i++)
            {
                int x = steps == 0 ? x1 : x1 + (int)Math.Round((double)dx * i / steps);
                int y = steps == 0 ? y1 : y1 + (int)Math.Round((double)dy * i / steps);
                DrawCharacter(colour, glyph, x, y);
            }
        }

        /// <summary>
        /// Map link with one bend. dir is the side (Constant.NORTH/EAST/SOUTH/WEST) of the end as
        /// seen from the start: a north or south link goes up or down first, an east or west link
        /// goes across first.
        /// </summary>
        public static void DrawLine(short colour, int x1, int y1, int x2, int y2, byte dir)
        {
            if (dir == Constant.NORTH || dir == Constant.SOUTH)
            {
                DrawStraight(colour, x1, y1, x1, y2);
                DrawStraight(colour, x1, y2, x2, y2);
                if (x1 != x2 && y1 != y2)
                {
                    char corner = y1 < y2 ? (x2 > x1 ? '└' : '┘') : (x2 > x1 ? '┌' : '┐');
                    DrawCharacter(colour, corner, x1, y2);
                }
            }
            else
            {
                DrawStraight(colour, x1, y1, x2, y1);
                DrawStraight(colour, x2, y1, x2, y2);
                if (x1 != x2 && y1 != y2)
                {
                    char corner = x1 < x2 ? (y2 > y1 ? '┐' : '┘') : (y2 > y1 ? '┌' : '└');
                    DrawCharacter(colour, corner, x2, y1);
                }
            }
        }

        private static void DrawStraight(short colour, int x1, int y1, int x2, int y2)
        {
            char glyph = y1 == y2 ? '─' : '│';
            for (int x = Math.Min(x1, x2); x <= Math.Max(x1, x2); x++)
            {
                for (int y = Math.Min(y1, y2); y <= Math.Max(y1, y2); y++)
                {
                    DrawCharacter(colour, glyph, x, y);
                }
            }
        }

        /// <summary>
        /// Text scrolling left through columns x1..x2-1 on row y, one step per
        /// GameState.marqueeIndex, with a gap before it comes round again.
        /// </summary>
        public static void DrawMarquee(string text, int x1, int y, int x2)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            string loop = text + "   ";
            for (int i = 0; i < x2 - x1; i++)
            {
                DrawCharacter(TEXT_COLOUR, loop[(GameState.marqueeIndex + i) % loop.Length], x1 + i, y);
            }
        }

        /// <summary>
        /// Ship glyph for 0 up, 1 right, 2 down, 3 left.
        /// </summary>
        public static char GetArrow4(byte dir)
        {
            return "▲►▼◄"[dir % 4];
        }

        /// <summary>
        /// Arrow for 30-degree steps clockwise from up, 0..11; 12 is up again.
        /// </summary>
        public static char GetArrow12(byte dir)
        {
            return "↑↗↗→↘↘↓↙↙←↖↖"[dir % 12];
        }
    }
}
