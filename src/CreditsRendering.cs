/*
 * Draws a two-line credits panel, boxed across the vertical middle of the screen, at a horizontal
 * position chosen from the two credits positions.
 */
namespace Startron
{
    class CreditsRendering
    {

        public static void Draw()
        {
            short position;

            // While creditsPosition2 sits at mid-screen, the panel follows creditsPosition1 but
            // never moves left of mid-screen.
            if (GameState.creditsPosition2 == GameState.midScreenX)
            {
                if (GameState.creditsPosition1 > GameState.midScreenX)
                {
                    position = GameState.creditsPosition1;
                }
                else
                {
                    position = GameState.midScreenX;
                }
            }
            else
            {
                position = GameState.creditsPosition2;
            }

            GeneralDrawUtil.DrawBox(9, position - 7, GameState.midScreenY - 2, position + 8, GameState.midScreenY + 2);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits1"), position, GameState.midScreenY - 1);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits2"), position, GameState.midScreenY);
        }
    }
}
