/*
 * Lets the user move between lines of the captain's log while keys are unlocked, storing the text
 * being typed before loading the chosen line into it.
 */
namespace Startron{
    class CaptainsLogProcessing{
        public static void Process(Input input) {
            if (!GameState.keyLock) {
                if (input.upKey) {
                // If the up arrow key is pressed.
                   if (GameState.captainsLogLine > 0) {
                       GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                       GameState.captainsLogLine--;
                       GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                    }
                }
                if (input.downKey || input.enterKey) {
                // If the down arrow or enter key are pressed.
                    if (GameState.captainsLogLine < 15) {
                        GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                        GameState.captainsLogLine++;
                        GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                    }
                    else {
                        GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                        GameState.captainsLogLine = 0;
                        GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                    }
                }
            }
        }
    }
}
