using System;

namespace Startron
{
    /// <summary>
    /// Playing cards for Spacejack and rocks for RockBlaster. An upright card is 8 columns by 5
    /// rows with its top-left corner at (x - 4, y - 1); a sideways card is 10 columns by 4 rows
    /// with its top-left corner at (x - 5, y - 1).
    /// </summary>
    static class MiniGameDrawUtil
    {
        private const string RANKS = "A234567891JQK";
        private const string SUITS = "♠♥♦♣";

        public static void DrawingPlayingCardBack(int x, int y, bool sideways)
        {
            int left = sideways ? x - 5 : x - 4;
            int width = sideways ? 10 : 8;
            int height = sideways ? 4 : 5;
            DrawCardOutline(15, 1, left, y - 1, width, height);
            for (int cy = y; cy < y - 1 + height - 1; cy++)
            {
                for (int cx = left + 1; cx < left + width - 1; cx++)
                {
                    GeneralDrawUtil.DrawCharacter(9, 1, '▒', cx, cy);
                }
            }
        }

        /// <summary>
        /// Rank and suit in the top-left and bottom-right corners; an upright card also shows the
        /// suit in its middle. Hearts and diamonds are red.
        /// </summary>
        public static void DrawingPlayingCardFront(byte face, int x, int y, bool sideways)
        {
            int left = sideways ? x - 5 : x - 4;
            int width = sideways ? 10 : 8;
            int height = sideways ? 4 : 5;
            int suit = face / 13;
            short colour = suit == 1 || suit == 2 ? (short)4 : (short)0;
            string label = (face % 13 == 9 ? "10" : RANKS[face % 13].ToString()) + SUITS[suit];

            DrawCardOutline(8, 15, left, y - 1, width, height);
            GeneralDrawUtil.DrawBox(15, left + 1, y, left + width - 1, y - 1 + height - 1);
            for (int i = 0; i < label.Length; i++)
            {
                GeneralDrawUtil.DrawCharacter(colour, 15, label[i], left + 1 + i, y);
                GeneralDrawUtil.DrawCharacter(colour, 15, label[i], left + width - 1 - label.Length + i, y - 1 + height - 2);
            }
            if (!sideways)
            {
                GeneralDrawUtil.DrawCharacter(colour, 15, SUITS[suit], x, y + 1);
            }
        }

        /// <summary>
        /// Fills every cell inside a lumpy outline of the given radius around (x, y). Rows count
        /// double, so the rock is radius columns wide and half that tall on each side. The outline
        /// turns with angle (degrees), and cells outside [minX, maxX) by [minY, maxY) are skipped.
        /// </summary>
        public static void DrawRock(short fg, short bg, int x, int y, int radius, char ch, int angle, int minY, int maxY, int minX, int maxX)
        {
            for (int dy = -radius / 2 - 1; dy <= radius / 2 + 1; dy++)
            {
                for (int dx = -radius - 1; dx <= radius + 1; dx++)
                {
                    int cx = x + dx;
                    int cy = y + dy;
                    if (cx < minX || cx >= maxX || cy < minY || cy >= maxY)
                    {
                        continue;
                    }
                    double distance = Math.Sqrt(dx * dx + 4 * dy * dy);
                    double direction = Math.Atan2(2 * dy, dx) - angle * Math.PI / 180;
                    double edge = radius * (0.86 + 0.1 * Math.Sin(3 * direction) + 0.07 * Math.Cos(5 * direction + 1)) + 0.3;
                    if (distance <= edge)
                    {
                        GeneralDrawUtil.DrawCharacter(fg, bg, ch, cx, cy);
                    }
                }
            }
        }

        private static void DrawCardOutline(short fg, short bg, int left, int top, int width, int height)
        {
            int right = left + width - 1;
            int bottom = top + height - 1;
            for (int cx = left + 1; cx < right; cx++)
            {
                GeneralDrawUtil.DrawCharacter(fg, bg, '─', cx, top);
                GeneralDrawUtil.DrawCharacter(fg, bg, '─', cx, bottom);
            }
            for (int cy = top + 1; cy < bottom; cy++)
            {
                GeneralDrawUtil.DrawCharacter(fg, bg, '│', left, cy);
                GeneralDrawUtil.DrawCharacter(fg, bg, '│', right, cy);
            }
            GeneralDrawUtil.DrawCharacter(fg, bg, '┌', left, top);
            GeneralDrawUtil.DrawCharacter(fg, bg, '┐', right, top);
            GeneralDrawUtil.DrawCharacter(fg, bg, '└', left, bottom);
            GeneralDrawUtil.DrawCharacter(fg, bg, '┘', right, bottom);
        }
    }
}
