/*
 * Runs the credits scroll. Every 30 ms the first credits block moves up 4 units until it passes
 * -midScreenX; until then the second block is held at midScreenX, after which it moves 32 units
 * per step. When both blocks are off screen, the mode goes to the menu if ReadUtil.CheckForCosmos
 * reports a saved cosmos, and to the intro otherwise.
 */
namespace Startron
{
    class CreditsProcessing
    {
        private static long lastMoveTime = 0;

        public static void Process (Input input)
        {
            // keyLock switches to the menu at once, though the scroll step below still runs in
            // this call.
            if (GameState.keyLock)
            {
                GameState.mode = MenuState.MENU;
            }

            long millis = ProgramUtil.GetMillis();
            if (millis >= lastMoveTime + 30)
            {
                GameState.menuStarsX++;
                if (GameState.creditsPosition1 > -GameState.midScreenX)
                {
                    GameState.creditsPosition2 = GameState.midScreenX;
                    GameState.creditsPosition1 = (short)(GameState.creditsPosition1 - 4);
                }
                else
                {
                    if (GameState.creditsPosition2 > -GameState.midScreenX)
                    {
                        GameState.creditsPosition2 = (short)(GameState.creditsPosition2 - 32);
                    }
                    else
                    {
                        ReadUtil.CheckForCosmos(GameState.cosmosName);
                        if (GameState.cosmosExists)
                        {
                            GameState.mode = MenuState.MENU;
                        }
                        else
                        {
                            GameState.mode = MenuState.INTRO;
                        }
                    }
                }

                lastMoveTime = millis;
            }
        }
    }
}
