/*
 * Handles one frame of input while docked at a station. It reads the current system and entity,
 * then dispatches on GameState.room, and each handler reads Input key flags and changes shared
 * GameState such as room, currentMenu, menuChoice, chits and the camera. On the promenade, a key
 * first sets a target yaw range that the camera turns toward in 8-degree steps; a second press,
 * once the yaw is inside that range, enters the room. The parts, scrap, pirate and bar rooms share
 * HandleShop, which reads currentMenu rows as item, buy price and sell price.
 */
using Startron.RockBlaster;
using Startron.Spacejack;
using System;

namespace Startron
{
    class StationProcessing
    {
        /// <summary>
        /// Shared generator for bar conversations, built once in the static constructor.
        /// </summary>
        private static readonly Random random;
        /// <summary>
        /// Time in milliseconds of the last camera step check, so automatic turning advances at
        /// most once per 50 ms.
        /// </summary>
        private static long lastMoveTime;

        static StationProcessing()
        {
            random = new Random();
        }

        public static void Process(Input input)
        {
            System inSystem = GameUtil.GetCurrentSystem();
            Entity inEntity = GameUtil.GetCurrentEntity(inSystem);

            // A pirate shop exists only when any of the n, s, e or w links is -1 or below and the
            // system is an asteroid field or lawless.
            bool hasPirateShop = (inSystem.n <= -1 || inSystem.s <= -1 || inSystem.e <= -1 || inSystem.w <= -1) && (inSystem.type == SystemType.ASTEROID_FIELD || inSystem.type == SystemType.LAWLESS);

            // R toggles the transmissions panel in every room, before the room handler runs.
            if (input.rKey)
            {
                GameState.transmissionsOpen = !GameState.transmissionsOpen;
            }

            switch (GameState.room)
            {
                // Any room value without its own case falls through to the promenade.
                case GameState.ROOM_PROMENADE:
                default:
                    HandlePromenade(input, inEntity, hasPirateShop);
                    break;
                case GameState.ROOM_BAR:
                    HandleBar(input, inEntity);
                    break;
                case GameState.ROOM_PARTS:
                    HandlePartsShop(input, inEntity);
                    break;
                case GameState.ROOM_PIRATE:
                    HandlePirateShop(input, inEntity);
                    break;
                case GameState.ROOM_SCRAP:
                    HandleScrapYard(input, inEntity);
                    break;
                case GameState.ROOM_DATABASE:
                    HandleDatabase(input);
                    break;
                case GameState.ROOM_ADDONS:
                    HandleAddonShop(input);
                    break;
                case GameState.ROOM_ROCK_BLASTER:
                    RockBlasterProcessing.Process(input);
                    // The minigame processes the frame first; L then returns to the bar with the
                    // menu cursor reset.
                    if (input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = GameState.ROOM_BAR;
                    }
                    break;
                case GameState.ROOM_SPACEJACK:
                    SpacejackProcessing.Process(input);
                    if (input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = GameState.ROOM_BAR;
                    }
                    break;
            }
        }

        private static void HandlePromenade(Input input, Entity inEntity, bool hasPirateShop)
        {
            // Up and down turn the camera by half a degree for each call with the key flag set.
            if (input.upKey)
            {
                GameState.cam3DAY += 0.5;
            }
            if (input.downKey)
            {
                GameState.cam3DAY -= 0.5;
            }
            if (input.dKey)
            {
                // D enters the database only when the yaw already faces one of its ranges: 0 to
                // 20, 160 to 200 or 340 to 360. Otherwise it sets 0 to 20 as the target, so the
                // camera turns there first and a later D enters.
                if ((GameState.cam3DAY >= 0 && GameState.cam3DAY <= 20) || (GameState.cam3DAY >= 160 && GameState.cam3DAY <= 200) || (GameState.cam3DAY >= 340 && GameState.cam3DAY <= 360))
                {
                    // Setting both targets to -1 stops the automatic turn further down.
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    GameState.room = GameState.ROOM_DATABASE;
                    GameState.currentMenu = null;
                }
                else
                {
                    GameState.target3DAngleFrom = 0;
                    GameState.target3DAngleTo = 20;
                }
            }
            if (input.lKey)
            {
                // L within 238 to 270 degrees sets perspective to 0; outside that range, the range
                // becomes the target.
                if (GameState.cam3DAY >= 238 && GameState.cam3DAY <= 270)
                {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    GameState.perspective = 0;
                }
                else
                {
                    GameState.target3DAngleFrom = 238;
                    GameState.target3DAngleTo = 270;
                }
            }
            if (input.aKey || input.pKey)
            {
                // A and P share the 12 to 42 range, and the parity of the entity index picks the
                // shop. Even with A opens the add-on shop, which reads ADDONS_MENU directly and so
                // clears currentMenu; odd with P opens parts. The other key only clears the
                // target.
                if (GameState.cam3DAY >= 12 && GameState.cam3DAY <= 42)
                {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    if (GameState.inEntity % 2 == 0 && input.aKey)
                    {
                        GameState.currentMenu = null;
                        GameState.room = GameState.ROOM_ADDONS;
                    }
                    else if (GameState.inEntity % 2 == 1 && input.pKey)
                    {
                        GameState.room = GameState.ROOM_PARTS;
                        GameState.currentMenu = Constant.PARTS_MENU;
                    }
                }
                else
                {
                    GameState.target3DAngleFrom = 12;
                    GameState.target3DAngleTo = 42;
                }
            }
            if (input.cKey)
            {
                // C facing 102 to 132 opens the scrap yard with its menu.
                if (GameState.cam3DAY >= 102 && GameState.cam3DAY <= 132)
                {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    GameState.room = GameState.ROOM_SCRAP;
                    GameState.currentMenu = Constant.SCRAP_MENU;
                }
                else
                {
                    GameState.target3DAngleFrom = 102;
                    GameState.target3DAngleTo = 132;
                }
            }
            if (input.bKey)
            {
                // B facing 282 to 312 opens the bar with its menu.
                if (GameState.cam3DAY >= 282 && GameState.cam3DAY <= 312)
                {
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    GameState.room = GameState.ROOM_BAR;
                    GameState.currentMenu = Constant.BAR_MENU;
                }
                else
                {
                    GameState.target3DAngleFrom = 282;
                    GameState.target3DAngleTo = 312;
                }
            }
            if (input.tKey && hasPirateShop)
            {
                // T needs no facing angle. Collectible 253 is added and announced only on the
                // first visit, since the Contains check stops repeats.
                if (!AttributeUtil.Contains(GameState.collectibles, 253))
                {
                    AttributeUtil.Add(GameState.collectibles, 253);
                    GameUtil.SetMessage(GameState.text.GetText("collectedCollectible") + GameState.text.GetTileName(253));
                    GameState.headline = GameState.text.GetText("eventCollectible") + inEntity.name;
                }
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                GameState.room = GameState.ROOM_PIRATE;
                GameState.currentMenu = Constant.PIRATE_MENU;
            }

            long millis = ProgramUtil.GetMillis();

            // At most every 50 ms, a set target either ends the turn when the yaw is inside it or
            // adds 8 degrees, always in the same direction. Example: yaw 250 with target 282 to
            // 312 steps to 258, 266, 274 and 282, and the fifth check, about 200 ms in, clears the
            // target.
            if (millis >= lastMoveTime + 50)
            {
                if (GameState.target3DAngleFrom >= 0 && GameState.target3DAngleTo >= 0)
                {
                    if (GameState.cam3DAY >= GameState.target3DAngleFrom && GameState.cam3DAY <= GameState.target3DAngleTo)
                    {
                        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    }
                    else if (GameState.cam3DAY < GameState.target3DAngleFrom || GameState.cam3DAY > GameState.target3DAngleTo)
                    {
                        GameState.cam3DAY += 8;
                    }
                }
                // The timestamp updates even with no target, so a new target may wait up to 50 ms
                // for its first step.
                lastMoveTime = millis;
            }

            // Yaw goes through WrapValue every frame, after both manual and automatic turns and
            // before the position is derived from it.
            GameState.cam3DAY = ProgramUtil.WrapValue(GameState.cam3DAY);

            // The camera orbits at radius 20 around the origin, offset by -15 degrees.
            // Example: yaw 15 gives X = -20, Z = 0.
            GameState.cam3DX = 20 * -Math.Cos((GameState.cam3DAY - 15) * (Math.PI / 180));
            GameState.cam3DZ = 20 * Math.Sin((GameState.cam3DAY - 15) * (Math.PI / 180));
        }

        /// <summary>
        /// Add-on shop: moves a wrapping cursor over ADDONS_MENU and buys the chosen row, where
        /// column 0 is the item and column 1 the price.
        /// </summary>
        private static void HandleAddonShop(Input input)
        {
            if (input.upKey)
            {
                // Up at the first row wraps to the last row; down at the last row wraps to 0.
                if (GameState.menuChoice <= 0)
                {
                    GameState.menuChoice = (byte)(Constant.ADDONS_MENU.GetLength(0) - 1);
                }
                else
                {
                    GameState.menuChoice--;
                }
            }
            else if (input.downKey)
            {
                if (GameState.menuChoice >= (byte)(Constant.ADDONS_MENU.GetLength(0) - 1))
                {
                    GameState.menuChoice = 0;
                }
                else
                {
                    GameState.menuChoice++;
                }
            }
            else if (input.enterKey || input.spaceKey)
            {
                // Items 3, 5 and 4 are engine colours rather than add-ons. Buying one sets
                // engineColour to 12, 10 or 9, and is refused only if that same colour is already
                // set, so another colour can replace the current one.
                if (Constant.ADDONS_MENU[GameState.menuChoice,0] == 3 || Constant.ADDONS_MENU[GameState.menuChoice,0] == 5 || Constant.ADDONS_MENU[GameState.menuChoice,0] == 4)
                {
                    if ((Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3 && GameState.engineColour == 12) || (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5 && GameState.engineColour == 10) || (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4 && GameState.engineColour == 9))
                    {
                        GameUtil.SetWarning(GameState.text.GetText("alreadyPurchased"));
                    }
                    else if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1])
                    {
                        switch (Constant.ADDONS_MENU[GameState.menuChoice, 0])
                        {
                            case 3: GameState.engineColour = 12; break;
                            case 5: GameState.engineColour = 10; break;
                            case 4: GameState.engineColour = 9; break;
                        }
                        GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice,1];
                    }
                    else
                    {
                        GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                    }
                }
                else
                {
                    // Other items go into the addons list once. Owning one already, or having too
                    // few chits, gives a warning and changes nothing.
                    if (AttributeUtil.Contains(GameState.addons, Constant.ADDONS_MENU[GameState.menuChoice, 0]))
                    {
                        GameUtil.SetWarning(GameState.text.GetText("alreadyPurchased"));
                    }
                    else if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1])
                    {
                        GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                        AttributeUtil.Add(GameState.addons, Constant.ADDONS_MENU[GameState.menuChoice, 0]);
                    }
                    else
                    {
                        GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                    }
                }
            }

            if (input.lKey)
            {
                GameState.menuChoice = 0;
                GameState.room = GameState.ROOM_PROMENADE;
            }
        }


        /// <summary>
        /// Database pages turn with left and right, clamped to 0 and to the last row of
        /// text.database rather than wrapping.
        /// </summary>
        private static void HandleDatabase(Input input)
        {
            if (input.leftKey)
            {
                if (GameState.page > 0)
                {
                    GameState.page--;
                }
            }
            else if (input.rightKey)
            {
                if (GameState.page < GameState.text.database.GetLength(0) - 1)
                {
                    GameState.page++;
                }
            }

            if (input.lKey)
            {
                GameState.menuChoice = 0;
                GameState.room = GameState.ROOM_PROMENADE;
            }
        }

        /// <summary>
        /// With a conversation open, only L acts: it closes the conversation and stays in the bar.
        /// Without one, A (on entities whose index divides by 3), T and P start activities before
        /// the shop menu runs.
        /// </summary>
        private static void HandleBar(Input input, Entity inEntity)
        {
            if (GameState.conversation == null)
            {
                if (GameState.inEntity % 3 == 0 && input.aKey)
                {
                    GameState.room = GameState.ROOM_ROCK_BLASTER;
                }
                if (input.tKey)
                {
                    // randomChance is 0 to 24 and picks the text key, so 7 reads
                    // patronConversation7. The body is 0 to 15, but is forced to 4 when the chance
                    // is 0.
                    int randomChance = random.Next(25);
                    byte body = Convert.ToByte(random.Next(16));
                    if (randomChance == 0)
                    {
                        body = 4;
                    }
                    // Because the conversation is now set, HandleShop below skips the menu keys
                    // for the rest of this frame.
                    GameState.conversation = new Transmission(body, -1, -1, -1, -1, GameState.text.GetText("patronConversation" + randomChance.ToString()));
                }
                if (input.pKey)
                {
                    // Spacejack is reset on each entry, so every visit starts from the reset
                    // state.
                    MiniGameUtil.ResetSpacejack();
                    GameState.room = GameState.ROOM_SPACEJACK;
                }

                HandleShop(input, inEntity);
                if (input.lKey)
                {
                    GameState.menuChoice = 0;
                    GameState.room = GameState.ROOM_PROMENADE;
                }
            }
            else
            {
                if (input.lKey)
                {
                    GameState.conversation = null;
                }
            }
        }

        /// <summary>
        /// The parts, scrap yard and pirate rooms differ only in which currentMenu was set when
        /// entering them.
        /// </summary>
        private static void HandlePartsShop(Input input, Entity inEntity)
        {
            HandleShop(input, inEntity);
            if (input.lKey)
            {
                GameState.menuChoice = 0;
                GameState.room = GameState.ROOM_PROMENADE;
            }
        }

        private static void HandleScrapYard(Input input, Entity inEntity)
        {
            HandleShop(input, inEntity);
            if (input.lKey)
            {
                GameState.menuChoice = 0;
                GameState.room = GameState.ROOM_PROMENADE;
            }
        }

        private static void HandlePirateShop(Input input, Entity inEntity)
        {
            HandleShop(input, inEntity);
            if (input.lKey)
            {
                GameState.menuChoice = 0;
                GameState.room = GameState.ROOM_PROMENADE;
            }
        }

        /// <summary>
        /// Shared shop menu over currentMenu rows of item, buy price and sell price. It does
        /// nothing when currentMenu is null or a conversation is open.
        /// </summary>
        private static void HandleShop(Input input, Entity inEntity)
        {
            if (GameState.currentMenu != null)
            {
                if (GameState.conversation == null)
                {
                    if (input.upKey)
                    {
                        if (GameState.menuChoice <= 0)
                        {
                            // menuChoice is a byte, so the last index is cast to fit; up at 0
                            // wraps to it.
                            GameState.menuChoice = (byte)(GameState.currentMenu.GetLength(0) - 1);
                        }
                        else
                        {
                            GameState.menuChoice--;
                        }
                    }
                    else if (input.downKey)
                    {
                        if (GameState.menuChoice >= (byte)(GameState.currentMenu.GetLength(0) - 1))
                        {
                            GameState.menuChoice = 0;
                        }
                        else
                        {
                            GameState.menuChoice++;
                        }
                    }
                    else if (input.enterKey || input.spaceKey)
                    {
                        // Buying needs chits of at least the price. For example, with 60 chits and
                        // a row priced 50, the purchase leaves 10 and gives one item.
                        if (GameState.chits >= GameState.currentMenu[GameState.menuChoice, 1])
                        {
                            GameState.chits -= GameState.currentMenu[GameState.menuChoice, 1];
                            InventoryUtil.Give(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]);

                            // Any pirate purchase or sale puts the station's name in the headline.
                            if (GameState.room == GameState.ROOM_PIRATE)
                            {
                                GameState.headline = GameState.text.GetText("eventPirate") + inEntity.name;
                            }
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                        }
                    }
                    else if (input.backSpaceKey)
                    {
                        // Backspace sells only an owned item and adds the column 2 value; without
                        // the item nothing happens and no warning is shown.
                        if (InventoryUtil.Contains(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]))
                        {
                            GameState.chits += GameState.currentMenu[GameState.menuChoice, 2];
                            InventoryUtil.Take(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]);

                            if (GameState.room == GameState.ROOM_PIRATE)
                            {
                                GameState.headline = GameState.text.GetText("eventPirate") + inEntity.name;
                            }
                        }
                    }
                }
            }

        }
    }
}
