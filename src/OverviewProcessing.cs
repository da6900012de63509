/*
 * Handles view keys: b goes to the bridge with both six-entry chat arrays replaced by empty ones
 * and shields lowered; c and e open cargo bay or engineering; r toggles transmissions. Only the
 * first key in that order acts.
 */
namespace Startron {
    internal class OverviewProcessing {
        public static void Process(Input input) {
            if (!GameState.keyLock) {
                if (input.bKey) {
                    GameState.leftBridgeChat = new string[6];
                    GameState.rightBridgeChat = new string[6];
                    GameState.shields = false;
                    GameState.perspective = GameState.BRIDGE;
                    return;
                } else if (input.cKey) {
                    GameState.perspective = GameState.CARGOBAY;
                    return;
                } else if (input.eKey) {
                    GameState.perspective = GameState.ENGINEERING;
                    return;
                } else if (input.rKey) {
                    GameState.transmissionsOpen = !GameState.transmissionsOpen;
                    return;
                }
            }
        }
    }
}
