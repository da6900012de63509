/*
 * Turns bridge key presses into view changes, toggles and actions against the currently selected
 * entity, then advances a 50 ms animation timer. Commands only run with action stations on and no
 * key lock. Each command posts a text line through AddLeftBridgeMessage and may write a per-type
 * number into the entity's varB. Ram and Evade set encounterCountdown and drawing flags in
 * GameState. The timer section at the end of Process counts that down and moves the screen
 * offsets, whether or not keys were accepted this call.
 */
using System;

namespace Startron {
    internal class BridgeProcessing {
        /// <summary>
        /// Millisecond time of the last animation tick. Being static, it is shared by all calls and
        /// keeps its value between visits to the bridge.
        /// </summary>
        private static long lastTickTime = 0;

        /// <summary>
        /// Reads keys from input and changes GameState directly; it returns nothing.
        /// </summary>
        public static void Process(Input input) {
            if (!GameState.keyLock) {
                // These view checks are separate ifs, not an else chain, so when several keys are
                // down the last match wins: a beats v or b, which beat e, which beats c.
                if (input.cKey) {
                    GameState.perspective = GameState.CARGOBAY;
                }
                if (input.eKey) {
                    GameState.perspective = GameState.ENGINEERING;
                }
                // b, the key other views use to reach the bridge, sets perspective 0 here, the
                // same as v.
                if (input.vKey || input.bKey) {
                    GameState.perspective = 0;
                }
                if (input.aKey) {
                    GameState.perspective = GameState.READYROOM;
                }
                if (input.rKey) {
                    GameState.transmissionsOpen = !GameState.transmissionsOpen;
                }

                // t flips action stations before the check below, so the command keys in this same
                // call are judged against the new state.
                if (input.tKey) {
                    GameState.actionStations = !GameState.actionStations;
                }

                // Fetched once and shared by every command below. If a command changes the
                // system's entity array, later commands in the same call still hold this local
                // reference.
                Entity current_bogey = GameUtil.GetCurrentEntity();
                if (GameState.actionStations) {
                    // Hail changes varB only for type 9. Types 6 and 8 get noResponse, and every
                    // other type, including ones outside 1 to 9, gets nothingToHail.
                    if (input.hKey) {
                        if (current_bogey == null) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToHail"));
                        } else if (current_bogey.type == 6 || current_bogey.type == 8) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("noResponse"));
                        } else if (current_bogey.type == 9) {
                            current_bogey.varB = 30;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("noResponse"));
                        } else {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToHail"));
                        }
                    }
                    // Jam covers types 1 to 9; any other type falls through every branch and posts
                    // nothing.
                    if (input.jKey) {
                        if (current_bogey == null) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToJam"));
                        } else if (current_bogey.type == 1 || current_bogey.type == 5) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamInanimate"));
                        } else if (current_bogey.type == 2 || current_bogey.type == 3 || current_bogey.type == 4 || current_bogey.type == 7) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamLargeObject"));
                        } else if (current_bogey.type == 6) {
                            current_bogey.varB = 5;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamShip"));
                        } else if (current_bogey.type == 8) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamWorm"));
                        } else if (current_bogey.type == 9) {
                            current_bogey.varB = 60;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamWhale"));
                        }
                    }

                    // Scan posts one message per type 1 to 9, and only type 9 also sets varB (to
                    // 30); any other type posts nothing.
                    if (input.nKey) {
                        if (current_bogey == null) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToScan"));
                        } else if (current_bogey.type == 1) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanRocks"));
                        } else if (current_bogey.type == 2) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanMoon"));
                        } else if (current_bogey.type == 3) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanPlanet"));
                        } else if (current_bogey.type == 4) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanGasGiant"));
                        } else if (current_bogey.type == 5) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanMaterial"));
                        } else if (current_bogey.type == 6) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanShip"));
                        } else if (current_bogey.type == 7) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanStation"));
                        } else if (current_bogey.type == 8) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanWorm"));
                        } else if (current_bogey.type == 9) {
                            current_bogey.varB = 30;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanWhale"));
                        }
                    }
                    // Shields toggle on every press, but only switching them on with an entity
                    // selected touches that entity: type 6 gets varB 1 and a message, and type 9
                    // gets varB 30 with no message. Switching off posts nothing.
                    if (input.lKey) {
                        GameState.shields = !GameState.shields;
                        if (GameState.shields && current_bogey != null) {
                            if (current_bogey.type == 6) {
                                current_bogey.varB = 1;
                                GameUtil.AddLeftBridgeMessage(GameState.text.GetText("shieldsShip"));
                            } else if (current_bogey.type == 9) {
                                current_bogey.varB = 30;
                            }
                        }
                    }

                    // i, o and z only post the comingSoon text.
                    if (input.iKey) {
                        GameUtil.AddLeftBridgeMessage(GameState.text.GetText("comingSoon"));
                    }

                    if (input.oKey) {
                        GameUtil.AddLeftBridgeMessage(GameState.text.GetText("comingSoon"));
                    }

                    // Ram only starts the animation for types 5, 6, 8 and 9; types 1 to 4 and 7
                    // just post ramLargeObject.
                    if (input.pKey) {
                        if (current_bogey == null) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToRam"));
                        } else if (current_bogey.type == 5) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramMaterials"));
                            // Type 5 is removed by nulling its slot at index inEntity in the
                            // current system's entity array. The local current_bogey still refers
                            // to it for the rest of this call.
                            GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
                            Ram();
                        } else if (current_bogey.type == 1 || current_bogey.type == 2 || current_bogey.type == 3 || current_bogey.type == 4 || current_bogey.type == 7) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramLargeObject"));
                        } else if (current_bogey.type == 6) {
                            current_bogey.varB = 5;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramShip"));
                            Ram();
                        } else if (current_bogey.type == 8) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramWorm"));
                            Ram();
                        } else if (current_bogey.type == 9) {
                            current_bogey.varB = 60;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramWhale"));
                            Ram();
                        }
                    }
                    // Back away never starts an animation. It only posts text and, for types 6 and
                    // 9, sets varB to 1 or 20.
                    if (input.kKey) {
                        if (current_bogey == null) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToBackAway"));
                        } else if (current_bogey.type == 5) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayMaterials"));
                        } else if (current_bogey.type == 1 || current_bogey.type == 2 || current_bogey.type == 3 || current_bogey.type == 4 || current_bogey.type == 7) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayLargeObject"));
                        } else if (current_bogey.type == 6) {
                            current_bogey.varB = 1;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayShip"));
                        } else if (current_bogey.type == 8) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayWorm"));
                        } else if (current_bogey.type == 9) {
                            current_bogey.varB = 20;
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayWhale"));
                        }
                    }
                    // Evade only animates for types 6, 8 and 9. Evade() posts the evadeObject text
                    // itself, so those branches add no message here.
                    if (input.sKey) {
                        if (current_bogey == null) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToEvade"));
                        } else if (current_bogey.type == 1 || current_bogey.type == 5 || current_bogey.type == 7) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("evadeStatic"));
                        } else if (current_bogey.type == 2 || current_bogey.type == 3 || current_bogey.type == 4) {
                            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("evadeLargeObject"));
                        } else if (current_bogey.type == 6) {
                            current_bogey.varB = 5;
                            Evade();
                        } else if (current_bogey.type == 8) {
                            Evade();
                        } else if (current_bogey.type == 9) {
                            current_bogey.varB = 30;
                            Evade();
                        }
                    }
                    // Firing posts futonsFired whether or not an entity is selected; only types 6
                    // and 9 get varB changes (3 and 30).
                    if (input.fKey) {
                        if (current_bogey != null) {
                            if (current_bogey.type == 6) {
                                current_bogey.varB = 3;
                            } else if (current_bogey.type == 9) {
                                current_bogey.varB = 30;
                            }
                        }
                        GameUtil.AddLeftBridgeMessage(GameState.text.GetText("futonsFired"));
                    }
                    if (input.zKey) {
                        GameUtil.AddLeftBridgeMessage(GameState.text.GetText("comingSoon"));
                    }
                }
            }

            // The animation timer runs even under key lock. lastTickTime is set to the current
            // time rather than advanced by 50, so a late poll delays every later tick and ticks
            // are at least 50 ms apart.
            long time = ProgramUtil.GetMillis();
            if (time >= lastTickTime + 50) {
                // Each tick uses up one unit of encounterCountdown, so Ram's 5 ticks last at least
                // 250 ms and Evade's 20 ticks at least one second.
                if (GameState.encounterCountdown > 0) {
                    if (GameState.drawEvasion) {
                        // The angle steps 18 degrees per tick, so Evade's 20 ticks sweep 360
                        // degrees. X swings up to 5 pixels either side of midScreenX: at 90
                        // degrees sin is 1, so drawOffsetX is midScreenX + 5, and the short cast
                        // truncates toward zero. Evade does not reset evasionAngle, so a new swing
                        // starts where the last one stopped.
                        GameState.evasionAngle = ProgramUtil.WrapValue(GameState.evasionAngle + 18);
                        GameState.drawOffsetX = (short)(GameState.midScreenX + Math.Sin(GameState.evasionAngle * (Math.PI / 180)) * 5);
                    }
                    GameState.encounterCountdown--;
                } else {
                    GameState.drawRamLines = false;
                    GameState.drawOffsetX = GameState.midScreenX;
                    GameState.drawOffsetY = GameState.midScreenY;
                }
                lastTickTime = time;
            }
        }

        /// <summary>
        /// Starts the ram effect: it cancels any evasion swing, shows ram lines, and shifts the
        /// offsets by -2 in X and +2 in Y. They stay there for 5 ticks until the timer recentres
        /// them.
        /// </summary>
        private static void Ram() {
            GameState.drawEvasion = false;
            GameState.drawRamLines = true;
            GameState.drawOffsetX = (short)(GameState.midScreenX - 2);
            GameState.drawOffsetY = (short)(GameState.midScreenY + 2);
            GameState.encounterCountdown = 5;
        }

        /// <summary>
        /// Starts the evasion effect: it posts evadeObject, clears ram lines and sets 20 ticks of
        /// horizontal swing. Y is untouched, so a Y offset left by an earlier ram stays until the
        /// countdown ends.
        /// </summary>
        private static void Evade() {
            GameUtil.AddLeftBridgeMessage(GameState.text.GetText("evadeObject"));
            GameState.drawRamLines = false;
            GameState.drawEvasion = true;
            GameState.encounterCountdown = 20;
        }
    }
}
