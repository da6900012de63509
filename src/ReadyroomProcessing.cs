/*
 * Handles ready room keys: view changes, a transmissions toggle, and left or right to step through
 * collectibles 0 to 15. Only the first key in the chain acts.
 */
namespace Startron {
    internal class ReadyroomProcessing {
        public static void Process(Input input) {
            if (!GameState.keyLock) {
                if (input.cKey) {
                    GameState.perspective = GameState.CARGOBAY;
                    return;
                } else if (input.eKey) {
                    GameState.perspective = GameState.ENGINEERING;
                    return;
                } else if (input.vKey) {
                    GameState.perspective = 0;
                    return;
                } else if (input.bKey || input.aKey) {
                    GameState.perspective = GameState.BRIDGE;
                    return;
                } else if (input.rKey) {
                    GameState.transmissionsOpen = !GameState.transmissionsOpen;
                    return;
                } else if (input.leftKey) {
                    if (GameState.lookingAtCollectible > 0) {
                        GameState.lookingAtCollectible--;
                        return;
                    }
                } else if (input.rightKey) {
                    if (GameState.lookingAtCollectible < 15) {
                        GameState.lookingAtCollectible++;
                    }
                }
            }
        }
    }
}
