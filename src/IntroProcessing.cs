/*
 * Advances the intro slideshow every 100 ms. frameCount counts steps on the current slide and
 * moves on once it exceeds that slide's displayFor, so a displayFor of 10 shows the slide for 11
 * steps, about 1.1 s. keyLock, or running past the last slide, returns to the menu.
 */
namespace Startron
{
    class IntroProcessing
    {
        private static short frameCount = 0;
        private static long lastMoveTime = 0;

        public static void Process (Input input)
        {
            if (GameState.keyLock)
            {
                GameState.mode = MenuState.MENU;
            }

            long millis = ProgramUtil.GetMillis();
            if (millis >= lastMoveTime + 100)
            {
                frameCount++;
                GameState.introFrame++;
                if (GameState.introSlide >= Resource.introSlides.Length)
                {
                    GameState.mode = MenuState.MENU;
                }
                else if (frameCount > Resource.introSlides[GameState.introSlide].displayFor)
                {
                    frameCount = 0;
                    GameState.introSlide++;
                }

                lastMoveTime = millis;
            }
        }
    }
}
