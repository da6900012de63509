/*
 * Draws the captain's log panel. It draws a box, a heading and 16 log rows starting at screen row
 * 13. The row being edited shows the typed text and, while GameState.flash is set, a block cursor
 * after it.
 */
namespace Startron
{
    class CaptainsLogRendering
    {
        public static void Draw()
        {

            GeneralDrawUtil.DrawBox(8, 1, 10, 51, 30);

            GeneralDrawUtil.DrawText(GameState.text.GetText("captainsLog"), 2, 11);

            for (int row = 0; row < 16; row++)
            {
                if (row == GameState.captainsLogLine)
                {
                    GeneralDrawUtil.DrawText(GameState.typedString, 2, 13 + row);
                }
                else
                {
                    GeneralDrawUtil.DrawText(GameState.captainsLog[row], 2, 13 + row);
                }
            }

            if (GameState.flash)
            {
                GeneralDrawUtil.DrawCharacter(15, '▌', 2 + GameState.typedString.Length, 13 + GameState.captainsLogLine);
            }
        }
    }
}
