/*
 * Handles engineering input. One key changes view or toggles transmissions. p repairs the damage
 * under the cursor by spending the resources listed for it in REPAIR_MENU. Up and down move that
 * cursor over four damage slots. Only the first key in the chain acts each call.
 */
namespace Startron {
    internal class EngineeringProcessing {
        public static void Process(Input input) {
            if (!GameState.keyLock) {
                if (input.bKey) {
                    GameState.perspective = GameState.BRIDGE;
                    return;
                } else if (input.cKey) {
                    GameState.perspective = GameState.CARGOBAY;
                    return;
                } else if (input.vKey || input.eKey) {
                    GameState.perspective = 0;
                    return;
                } else if (input.rKey) {
                    GameState.transmissionsOpen = !GameState.transmissionsOpen;
                    return;
                } else if (input.pKey) {
                    foreach (BuildTemplate template in Constant.REPAIR_MENU) {
                        if (template.tile == GameState.damages[GameState.damageChoice]) {
                            bool buildable = true;
                            for (int i = 0; i < template.resources.GetLength(0); i++) {
                                if (InventoryUtil.GetAmount(GameState.inventory, template.resources[i, 0]) < template.resources[i, 1]) {
                                    buildable = false;
                                }
                            }
                            if (buildable || GameState.buildUnlimited) {
                                AttributeUtil.Remove(GameState.damages, GameState.damages[GameState.damageChoice]);
                                if (!GameState.buildUnlimited) {
                                    for (int i = 0; i < template.resources.GetLength(0); i++) {
                                        InventoryUtil.Take(GameState.inventory, template.resources[i, 0], template.resources[i, 1]);
                                    }
                                }
                            }
                            return;
                        }
                    }
                } else if (input.upKey) {
                    // damageChoice wraps over 0 to 3 in both directions.
                    if (GameState.damageChoice <= 0) {
                        GameState.damageChoice = 3;
                        return;
                    } else {
                        GameState.damageChoice--;
                        return;
                    }
                } else if (input.downKey) {
                    if (GameState.damageChoice >= 3) {
                        GameState.damageChoice = 0;
                        return;
                    } else {
                        GameState.damageChoice++;
                        return;
                    }
                }
            }
        }
    }
}
