/*
 * Handles input at a station split into rooms held in GameState.room. The promenade leads to bar,
 * scrap, parts, add-ons, database and, at neutral stations, a pirate room; the bar leads to
 * conversations and two mini-games. Shops share one buy and sell routine over
 * GameState.currentMenu, whose rows hold an item id, a buy price and a sell price. The add-ons
 * room uses Constant.ADDONS_MENU with its own rules. Some room entries set keyLock, so the second
 * input block skips the rest of the call.
 */
using System;
using Startron.RockBlaster;
using Startron.Spacejack;

namespace Startron {
    internal class OldStationProcessing {
        /// <summary>
        /// Created once and reused by every call to pick bar conversations.
        /// </summary>
        private static readonly Random random = new Random();

        public static void Process(Input input) {
            System current_system = GameUtil.GetCurrentSystem();
            // Neutral means the system has at least one negative neighbour index and its type is
            // asteroid field or lawless. This unlocks the room-8 shop.
            bool is_neutral_station = (current_system.n <= -1 || current_system.s <= -1 || current_system.e <= -1 || current_system.w <= -1) && (current_system.type == SystemType.ASTEROID_FIELD || current_system.type == SystemType.LAWLESS);
            // This first block handles leaving for other views, entering rooms from the promenade,
            // and the l back key.
            if (!GameState.keyLock) {
                if (input.bKey) {
                    GameState.perspective = GameState.BRIDGE;
                } else if (input.cKey) {
                    GameState.perspective = GameState.CARGOBAY;
                } else if (input.eKey) {
                    GameState.perspective = GameState.ENGINEERING;
                } else if (input.vKey) {
                    GameState.perspective = 0;
                } else if (input.rKey) {
                    GameState.transmissionsOpen = !GameState.transmissionsOpen;
                } else if (input.sKey && GameState.room == GameState.ROOM_PROMENADE) {
                    GameState.room = GameState.ROOM_SCRAP;
                    GameState.currentMenu = Constant.SCRAP_MENU;
                }
                if (GameState.room == GameState.ROOM_PROMENADE) {
                    // Setting keyLock here stops the second block from reading the same a press in
                    // the bar. Otherwise, when inEntity is divisible by 3, that press would open
                    // Rock Blaster at once.
                    if (input.aKey) {
                        if (GameState.room == GameState.ROOM_PROMENADE) {
                            GameState.room = GameState.ROOM_BAR;
                            GameState.currentMenu = Constant.BAR_MENU;
                        }
                        GameState.keyLock = true;
                    } else if (GameState.inEntity % 2 == 0 && input.oKey) {
                        if (GameState.room == GameState.ROOM_PROMENADE) {
                            GameState.currentMenu = null;
                            GameState.room = GameState.ROOM_ADDONS;
                        }
                    } else if (GameState.inEntity % 2 == 1 && input.pKey) {
                        if (GameState.room == GameState.ROOM_PROMENADE) {
                            GameState.room = GameState.ROOM_PARTS;
                            GameState.currentMenu = Constant.PARTS_MENU;
                        }
                    } else if (input.dKey) {
                        if (GameState.room == GameState.ROOM_PROMENADE) {
                            GameState.room = GameState.ROOM_DATABASE;
                            GameState.currentMenu = null;
                        }
                        GameState.keyLock = true;
                    } else if (input.tKey && is_neutral_station) {
                        if (GameState.room == GameState.ROOM_PROMENADE) {
                            if (!AttributeUtil.Contains(GameState.collectibles, 253)) {
                                AttributeUtil.Add(GameState.collectibles, 253);
                                GameUtil.SetMessage(GameState.text.GetText("collectedCollectible") + GameState.text.GetTileName(253));
                                GameState.headline = GameState.text.GetText("eventCollectible") + GameUtil.GetCurrentEntity(current_system).name;
                            }
                            GameState.room = GameState.ROOM_PIRATE;
                            GameState.currentMenu = Constant.PIRATE_MENU;
                        }
                        GameState.keyLock = true;
                    }
                }
                // l backs out one level. An open conversation is closed first. Otherwise the
                // promenade leaves the station (perspective 0), Rock Blaster returns to the bar,
                // and every other room, Spacejack included, resets the menu and goes to the
                // promenade.
                if (input.lKey) {
                    if (GameState.conversation == null) {
                        if (GameState.room == GameState.ROOM_PROMENADE) {
                            GameState.perspective = 0;
                        } else if (GameState.room == GameState.ROOM_ROCK_BLASTER) {
                            GameState.room = GameState.ROOM_BAR;
                        } else {
                            GameState.menuChoice = 0;
                            GameState.currentMenu = null;
                            GameState.room = GameState.ROOM_PROMENADE;
                        }
                    } else {
                        GameState.conversation = null;
                    }
                }
            }
            if (!GameState.keyLock) {
                if (GameState.room == GameState.ROOM_BAR && GameState.conversation == null) {
                    // Bar actions need no open conversation, and Rock Blaster is only offered when
                    // inEntity is divisible by 3.
                    if (GameState.inEntity % 3 == 0 && input.aKey) {
                        GameState.room = GameState.ROOM_ROCK_BLASTER;
                    }
                    if (input.tKey) {
                        // pick chooses one of 25 texts, patronConversation0 to
                        // patronConversation24, and icon is one of 16 values; pick 0 always uses
                        // icon 4.
                        int pick = random.Next(25);
                        byte icon = (byte) random.Next(16);
                        if (pick == 0) {
                            icon = 4;
                        }
                        GameState.conversation = new Transmission(icon, -1, -1, -1, -1, GameState.text.GetText("patronConversation" + pick));
                    }
                    // Spacejack state is reset on every entry.
                    if (input.pKey) {
                        MiniGameUtil.ResetSpacejack();
                        GameState.room = GameState.ROOM_SPACEJACK;
                    }
                }
                // The mini-games take over input and return early. Entering one from the bar hands
                // it this same input in this call, and the menu code below never runs for them.
                if (GameState.room == GameState.ROOM_ROCK_BLASTER) {
                    RockBlasterProcessing.Process(input);
                    return;
                } else if (GameState.room == GameState.ROOM_SPACEJACK) {
                    SpacejackProcessing.Process(input);
                    return;
                } else if (GameState.room == GameState.ROOM_DATABASE) {
                    // page stays between 0 and the last row of the database text table.
                    if (input.leftKey) {
                        if (GameState.page > 0) {
                            GameState.page--;
                        }
                    } else if (input.rightKey && GameState.page < GameState.text.database.GetLength(0) - 1) {
                        GameState.page++;
                    }
                }
                // Shared shop routine, idle while a conversation is open. Up and down wrap the
                // cursor over the menu rows: up from row 0 of a 5-row menu lands on row 4.
                if (GameState.currentMenu != null && GameState.conversation == null) {
                    if (input.upKey) {
                        if (GameState.menuChoice <= 0) {
                            GameState.menuChoice = (byte) (GameState.currentMenu.GetLength(0) - 1);
                        } else {
                            GameState.menuChoice--;
                        }
                    } else if (input.downKey) {
                        if (GameState.menuChoice >= (byte) (GameState.currentMenu.GetLength(0) - 1)) {
                            GameState.menuChoice = 0;
                        } else {
                            GameState.menuChoice++;
                        }
                    } else if (input.enterKey || input.spaceKey) {
                        // Buying needs at least the row's buy price (column 1) in chits and gives
                        // one item. In the pirate room every buy or sell also sets the headline.
                        if (GameState.chits >= GameState.currentMenu[GameState.menuChoice, 1]) {
                            GameState.chits -= GameState.currentMenu[GameState.menuChoice, 1];
                            InventoryUtil.Give(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]);
                            if (GameState.room == GameState.ROOM_PIRATE) {
                                GameState.headline = GameState.text.GetText("eventPirate") + GameUtil.GetCurrentEntity(current_system).name;
                            }
                        } else {
                            GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                        }
                    } else if (input.backSpaceKey) {
                        // Selling needs the item in the inventory; it pays the column 2 price and
                        // takes the item. Without the item nothing happens and no warning is
                        // shown.
                        if (InventoryUtil.Contains(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0])) {
                            GameState.chits += GameState.currentMenu[GameState.menuChoice, 2];
                            InventoryUtil.Take(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]);
                            if (GameState.room == GameState.ROOM_PIRATE) {
                                GameState.headline = GameState.text.GetText("eventPirate") + GameUtil.GetCurrentEntity(current_system).name;
                            }
                        }
                    }
                }
                // currentMenu is null in the add-ons room, so only this block handles its keys.
                if (GameState.room == GameState.ROOM_ADDONS) {
                    if (input.upKey) {
                        if (GameState.menuChoice <= 0) {
                            GameState.menuChoice = (byte) (Constant.ADDONS_MENU.GetLength(0) - 1);
                        } else {
                            GameState.menuChoice--;
                        }
                        return;
                    } else if (input.downKey) {
                        if (GameState.menuChoice >= (byte) (Constant.ADDONS_MENU.GetLength(0) - 1)) {
                            GameState.menuChoice = 0;
                        } else {
                            GameState.menuChoice++;
                        }
                        return;
                    } else if (input.enterKey || input.spaceKey) {
                        // Add-ons 3, 5 and 4 set engine colours 12, 10 and 9. Buying one replaces
                        // the current colour, and only the colour already fitted counts as
                        // purchased, so switching back costs the price again.
                        if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3 || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5 || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4) {
                            if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3 && GameState.engineColour == 12 || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5 && GameState.engineColour == 10 || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4 && GameState.engineColour == 9) {
                                GameUtil.SetWarning(GameState.text.GetText("alreadyPurchased"));
                            } else if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1]) {
                                switch (Constant.ADDONS_MENU[GameState.menuChoice, 0]) {
                                    case 3:
                                        GameState.engineColour = 12;
                                        break;
                                    case 5:
                                        GameState.engineColour = 10;
                                        break;
                                    case 4:
                                        GameState.engineColour = 9;
                                        break;
                                }
                                GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                                return;
                            } else {
                                GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                            }
                            return;
                        }
                        // Other add-ons are kept in the addons set, and each can be bought only
                        // once.
                        if (AttributeUtil.Contains(GameState.addons, Constant.ADDONS_MENU[GameState.menuChoice, 0])) {
                            GameUtil.SetWarning(GameState.text.GetText("alreadyPurchased"));
                            return;
                        } else if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1]) {
                            GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                            AttributeUtil.Add(GameState.addons, Constant.ADDONS_MENU[GameState.menuChoice, 0]);
                            return;
                        } else {
                            GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                        }
                    }
                }
            }
        }
    }
}
