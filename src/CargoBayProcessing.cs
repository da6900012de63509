/*
 * Handles cargo bay input. While orbiting an entity of type 1, 2 or 3, it samples two map tiles at
 * a probe point into levelGround and levelAir. Enter or Space beams the selected cargo onto the
 * tile a fixed depth below that point. Beaming edits the entity's map in place and removes the
 * item from GameState.inventory. Then, without key lock, one navigation key changes view, toggles
 * transmissions or moves the 32-slot cargo cursor; that part runs whether or not the ship is
 * orbiting.
 */
namespace Startron {
    internal class CargoBayProcessing {
        /// <summary>
        /// All results go to GameState and to the current entity's map.
        /// </summary>
        public static void Process(Input input) {
            if (GameState.location == GameState.ORBITING) {
                Entity current_entity = GameUtil.GetCurrentEntity();
                if (GameState.location == GameState.ORBITING) {
                    // Only types 1, 2 and 3 are processed; for any other type the orbit block does
                    // nothing.
                    if (current_entity.type == 2 || current_entity.type == 3 || current_entity.type == 1) {
                        int actualx;
                        int actualy;
                        int depth;
                        // Each type has its own probe offset and beam depth: type 1 adds 32 to X
                        // and 16 to Y and uses depth 32.
                        if (current_entity.type == 1) {
                            actualx = GameState.bodyPosX + 32;
                            actualy = GameState.bodyPosY + 16;
                            depth = 32;
                            // levelAir is read half the map height below levelGround, so both are
                            // set only when actualy + height / 2 is also inside the map. For
                            // example, height 64 and actualy 20 give actualy2 52, while actualy 40
                            // gives 72, which zeroes both.
                            if (actualx >= 0 && actualx < current_entity.width && actualy >= 0 && actualy < current_entity.height) {
                                int actualy2 = actualy + current_entity.height / 2;
                                if (actualx >= 0 && actualx < current_entity.width && actualy2 >= 0 && actualy2 < current_entity.height) {
                                    GameState.levelGround = current_entity.map[actualx, actualy];
                                    GameState.levelAir = current_entity.map[actualx, actualy2];
                                } else {
                                    GameState.levelGround = 0;
                                    GameState.levelAir = 0;
                                }
                            } else {
                                GameState.levelGround = 0;
                                GameState.levelAir = 0;
                            }
                        } else if (current_entity.type == 2) {
                            // flipSide adds a further 64 to X: bodyPosX 10 gives actualx 74
                            // normally and 138 when flipped.
                            actualx = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
                            actualy = GameState.bodyPosY + 16;
                            depth = 32;
                            if (actualx >= 0 && actualx < current_entity.width && actualy >= 0 && actualy < current_entity.height) {
                                int actualy2 = actualy + current_entity.height / 2;
                                if (actualx >= 0 && actualx < current_entity.width && actualy2 >= 0 && actualy2 < current_entity.height) {
                                    GameState.levelGround = current_entity.map[actualx, actualy];
                                    GameState.levelAir = current_entity.map[actualx, actualy2];
                                } else {
                                    GameState.levelGround = 0;
                                    GameState.levelAir = 0;
                                }
                            } else {
                                GameState.levelGround = 0;
                                GameState.levelAir = 0;
                            }
                        } else if (current_entity.type == 3) {
                            // Type 3 doubles type 2's offsets (128 in X, plus 128 when flipped,
                            // and 32 in Y) and uses depth 64.
                            actualx = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
                            actualy = GameState.bodyPosY + 32;
                            depth = 64;
                            if (actualx >= 0 && actualx < current_entity.width && actualy >= 0 && actualy < current_entity.height) {
                                int actualy2 = actualy + current_entity.height / 2;
                                if (actualx >= 0 && actualx < current_entity.width && actualy2 >= 0 && actualy2 < current_entity.height) {
                                    GameState.levelGround = current_entity.map[actualx, actualy];
                                    GameState.levelAir = current_entity.map[actualx, actualy2];
                                } else {
                                    GameState.levelGround = 0;
                                    GameState.levelAir = 0;
                                }
                            } else {
                                GameState.levelGround = 0;
                                GameState.levelAir = 0;
                            }
                        } else {
                            actualx = GameState.bodyPosX + 16;
                            actualy = GameState.bodyPosY + 8;
                            depth = 16;
                            if (actualx >= 0 && actualx < current_entity.width && actualy >= 0 && actualy < current_entity.height) {
                                GameState.levelGround = current_entity.map[actualx, actualy];
                                GameState.levelAir = 0;
                            } else {
                                GameState.levelGround = 0;
                                GameState.levelAir = 0;
                            }
                        }
                        // Beaming onto `actualy + depth` needs that point within the map, as the
                        // reads above do; off the map there is no beam site.
                        bool onMap = actualx >= 0 && actualx < current_entity.width && actualy >= 0 && actualy + depth < current_entity.height;
                        if (!GameState.keyLock) {
                            if (input.enterKey || input.spaceKey) {
                                // While damage id 4 is in GameState.damages, every beam attempt is
                                // refused with a warning.
                                if (AttributeUtil.Contains(GameState.damages, 4)) {
                                    GameUtil.SetWarning(GameState.text.GetText("damagedTelepopper"));
                                } else if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0) {
                                    // Resource 97 onto tile 103 is a special case: the tile
                                    // becomes 121, supplyTicks restarts at 8, and the headline
                                    // announces a colony when the entity's science, tourism and
                                    // production ratings are all zero. If the target is not 103,
                                    // item 97 falls through to the ordinary rule below.
                                    if (onMap && GameState.inventory[GameState.cargoChoice, 0] == 97 && current_entity.map[actualx, actualy + depth] == 103) {
                                        current_entity.map[actualx, actualy + depth] = 121;
                                        InventoryUtil.Take(GameState.inventory, GameState.inventory[GameState.cargoChoice, 0]);
                                        TileUtil.ClearSupply(current_entity, actualx, actualy);
                                        GameState.supplyTicks = 8;
                                        if (current_entity.ratingScience == 0 && current_entity.ratingTourism == 0 && current_entity.ratingProduction == 0) {
                                            GameState.headline = GameState.text.GetText("eventColony") + current_entity.name;
                                        }
                                    } else if (onMap && (current_entity.map[actualx, actualy + depth] == 0 || current_entity.map[actualx, actualy + depth] == 15 || current_entity.map[actualx, actualy + depth] == 17)) {
                                        current_entity.map[actualx, actualy + depth] = TileUtil.GetTileFromResource((byte) GameState.inventory[GameState.cargoChoice, 0]);
                                        InventoryUtil.Take(GameState.inventory, (byte) GameState.inventory[GameState.cargoChoice, 0]);
                                    } else {
                                        GameUtil.SetWarning(GameState.text.GetText("noBeamSite"));
                                    }
                                } else {
                                    GameUtil.SetWarning(GameState.text.GetText("nothingToBeam"));
                                }
                            }
                        }
                    }
                }
            }
            // The navigation keys form an else-if chain, so only the first pressed key in this
            // order acts; unlike the bridge's separate checks, b wins over e here.
            if (!GameState.keyLock) {
                if (input.bKey) {
                    GameState.perspective = GameState.BRIDGE;
                    return;
                } else if (input.eKey) {
                    GameState.perspective = GameState.ENGINEERING;
                    return;
                } else if (input.vKey || input.cKey) {
                    GameState.perspective = 0;
                    return;
                } else if (input.rKey) {
                    GameState.transmissionsOpen = !GameState.transmissionsOpen;
                    return;
                } else if (input.upKey) {
                    // The cursor wraps over 32 slots, 0 to 31: up from 0 goes to 31 and down from
                    // 31 goes to 0.
                    if (GameState.cargoChoice <= 0) {
                        GameState.cargoChoice = 31;
                        return;
                    } else {
                        GameState.cargoChoice--;
                        return;
                    }
                } else if (input.downKey) {
                    if (GameState.cargoChoice >= 31) {
                        GameState.cargoChoice = 0;
                        return;
                    } else {
                        GameState.cargoChoice++;
                        return;
                    }
                }
            }
        }
    }
}
