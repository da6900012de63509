/*
 * Draws a station visit: the space backdrop, then the view for the current GameState.room, then
 * the UI boxes, transmission banner and popups. DrawStation picks the view with one switch. The
 * scrap, bar, parts and pirate rooms share DrawShop, which reads the trading table from
 * GameState.currentMenu and the cursor from GameState.menuChoice. GameState.inEntity decides which
 * shop and bar variants appear. The two minigame rooms hand their view to their own renderers but
 * still get the backdrop before and the UI after.
 */
using Startron.RockBlaster;
using Startron.Spacejack;

namespace Startron
{
    class OldStationRendering
    {
        public static void Draw()
        {
            SpaceDrawUtil.DrawBackdrop();
            DrawStation();
            DrawUi();
        }

        private static void DrawStation()
        {
            // The entity is fetched on every draw, but only the promenade view uses it, for the
            // station name button.
            Entity entity = GameUtil.GetCurrentEntity();

            switch (GameState.room)
            {
                // Db page 1
                case GameState.ROOM_DATABASE:
                    ImageDrawUtil.DrawScene(Resource.databaseScene);
                    GeneralDrawUtil.DrawBox(1, GameState.midScreenX - 30, GameState.midScreenY - 10, GameState.midScreenX + 30, GameState.midScreenY + 10);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("database"), GameState.midScreenX - 29, GameState.midScreenY - 9);

                    // text.database is indexed [page, line], and the loop prints every line slot
                    // of the current page. Line i sits at midScreenY - 7 + i, so up to fifteen
                    // lines fit above the footer at midScreenY + 8.
                    for (int i = 0; i < GameState.text.database.GetLength(1); i++)
                    {
                        GeneralDrawUtil.DrawText(GameState.text.database[GameState.page, i], GameState.midScreenX - 29, GameState.midScreenY - 7 + i);
                    }

                    // page is zero-based, so the first page reads as page 1, and the page count
                    // comes from GetLength(0). For example, page 2 of a three-page database shows
                    // 3 and 3.
                    GeneralDrawUtil.DrawRightText(GameState.text.GetText("page") + (GameState.page + 1) + GameState.text.GetText("of") + GameState.text.database.GetLength(0), GameState.midScreenX + 28, GameState.midScreenY + 8);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 29, GameState.midScreenY + 8, 'l');

                break;
                // Station page 1
                case 2:
                // The promenade, room 2 and any room value not matched by another case all share
                // this view.
                case GameState.ROOM_PROMENADE:
                default:
                    ImageDrawUtil.DrawScene(Resource.stationScene);
                    GeneralDrawUtil.DrawButton(entity.name, 1, GameState.midScreenX - 8, GameState.midScreenY - 4, 2);
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("scrapShop"), 1, GameState.screenWidth - 20, GameState.midScreenY + 10, 1, 's');
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("bar"), 1, 0, 20, 1, 'a');

                    // The station's index picks the shop. An even inEntity shows the addons shop
                    // button, and a remainder of 1 shows the parts shop in the same spot. For
                    // example, 4 gives addons and 3 gives parts.
                    if (GameState.inEntity % 2 == 0)
                    {
                        GeneralDrawUtil.DrawButton(GameState.text.GetText("addonsShop"), 1, 4, 11, 1, 'o');
                    }

                    if (GameState.inEntity % 2 == 1)
                    {
                        GeneralDrawUtil.DrawButton(GameState.text.GetText("partsShop"), 1, 4, 11, 1, 'p');
                    }

                    GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, 3, GameState.screenHeight - 14, 1, 'd');
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("leave"), 1, GameState.screenWidth - 9, 18, 1, 'l');

                break;
               // Station page 2
                case GameState.ROOM_SCRAP:
                    ImageDrawUtil.DrawScene(Resource.scrapScene);
                    DrawShop(GameState.text.GetText("scrapShop"));

                break;
                // Bar page 1
                case GameState.ROOM_BAR:
                    // Every third station index gets the arcade variant of the bar, with the rock
                    // blaster button: inEntity 0, 3, 6 and so on. This test is independent of the
                    // % 2 shop choice, so inEntity 6 has both the arcade and the addons shop.
                    if (GameState.inEntity % 3 == 0)
                    {
                        ImageDrawUtil.DrawScene(Resource.barcadeScene);
                        GeneralDrawUtil.DrawButton(GameState.text.GetText("rockBlaster"), 1, GameState.screenWidth - 25, GameState.midScreenY - 13, 0, 'a');
                    }
                    else
                    {
                        ImageDrawUtil.DrawScene(Resource.barScene);
                    }

                    // Without an active conversation, the bar works as a shop with talk and
                    // spacejack options. With one, the conversation panel replaces the shop.
                    if (GameState.conversation == null)
                    {
                        DrawShop(GameState.text.GetText("bar"));
                        GeneralDrawUtil.DrawText(GameState.text.GetText("talk"), GameState.midScreenX, GameState.midScreenY + 8, 't');
                        GeneralDrawUtil.DrawText(GameState.text.GetText("playSpacejack"), GameState.midScreenX - 19, GameState.midScreenY + 8, 'p');
                    }
                    else
                    {
                        // The panel heights grow with conversation.lineCount, while the portrait
                        // box stays fixed at rows 23 to 27. With 2 lines, the text box runs to row
                        // 28, leave sits on row 29 and the outer box ends on row 31.
                        GeneralDrawUtil.DrawBox(1, 10, 20, 76, 29 + GameState.conversation.lineCount);
                        GeneralDrawUtil.DrawText(GameState.text.GetText("randomPatron"), 11, 21);
                        GeneralDrawUtil.DrawBox(0, 11, 23, 19, 27);
                        GeneralDrawUtil.DrawBox(0, 20, 23, 74, 26 + GameState.conversation.lineCount);
                        ImageDrawUtil.DrawCharacterFrame(GameState.conversation.frame, 12, 23);
                        GeneralDrawUtil.DrawMultilineText(GameState.conversation.text, 21, 24);
                        GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), 11, 27 + GameState.conversation.lineCount, 'l');
                    }

                    // The marquee is drawn in both branches, so the headline shows during
                    // conversations too.
                    GeneralDrawUtil.DrawMarquee(GameState.headline, GameState.screenWidth - 33, 7, GameState.screenWidth - 18);

                break;
                 // Station page 3
                case GameState.ROOM_PARTS:
                    ImageDrawUtil.DrawScene(Resource.partsScene);
                    DrawShop(GameState.text.GetText("partsShop"));

                break;
                 // Station page 4
                case GameState.ROOM_ADDONS:
                    ImageDrawUtil.DrawScene(Resource.addonsScene);
                    GeneralDrawUtil.DrawBox(6, GameState.midScreenX - 40, GameState.midScreenY - 5, GameState.midScreenX + 20, GameState.midScreenY + 5);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("addonsShop"), GameState.midScreenX - 39, GameState.midScreenY - 4);
                    GeneralDrawUtil.DrawRightText("¢" + GameState.chits, GameState.midScreenX + 18, GameState.midScreenY - 4);
                    GeneralDrawUtil.DrawRightText(GameState.text.GetText("buy"), GameState.midScreenX + 18, GameState.midScreenY - 2);
                    // The arrow row is midScreenY + menuChoice, and the five entries sit on rows
                    // midScreenY to midScreenY + 4. So menuChoice 0 to 4 selects them in list
                    // order, and 2 points at the pink thrusters.
                    GeneralDrawUtil.DrawText("→", GameState.midScreenX - 19, GameState.midScreenY + GameState.menuChoice);

                    GeneralDrawUtil.DrawText(GameState.text.GetText("grabberAddon"), GameState.midScreenX - 18, GameState.midScreenY);
                    // Only column 1 of ADDONS_MENU is read. Row n's price is printed beside the
                    // n-th label, so the table's row order must follow this label order.
                    GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[0, 1], GameState.midScreenX + 18, GameState.midScreenY);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("wormHoleAddon"), GameState.midScreenX - 18, GameState.midScreenY + 1);
                    GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[1, 1], GameState.midScreenX + 18, GameState.midScreenY + 1);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("pinkThrusters"), GameState.midScreenX - 18, GameState.midScreenY + 2);
                    GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[2, 1], GameState.midScreenX + 18, GameState.midScreenY + 2);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("mintThrusters"), GameState.midScreenX - 18, GameState.midScreenY + 3);
                    GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[3, 1], GameState.midScreenX + 18, GameState.midScreenY + 3);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("cyanThrusters"), GameState.midScreenX - 18, GameState.midScreenY + 4);
                    GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[4, 1], GameState.midScreenX + 18, GameState.midScreenY + 4);

                break;
                case GameState.ROOM_SPACEJACK:
                    // The minigame rooms draw no station scene here, but the backdrop before and
                    // this class's UI after still apply.
                    Spacejack.SpacejackRendering.Draw();

                break;
                case GameState.ROOM_ROCK_BLASTER:
                    RockBlasterRendering.Draw();

                break;
                // Pirate page 1
                case GameState.ROOM_PIRATE:
                    ImageDrawUtil.DrawScene(Resource.pirateScene);
                    DrawShop(GameState.text.GetText("pirateHideout"));

                break;
            }
        }

        private static void DrawShop(string title)
        {
            // The shop panel is 60 columns by 20 rows. The you, buy and sell headers are
            // right-aligned at the same x values as the count and price columns below them.
            GeneralDrawUtil.DrawBox(6, GameState.midScreenX - 40, GameState.midScreenY - 10, GameState.midScreenX + 20, GameState.midScreenY + 10);
            GeneralDrawUtil.DrawText(title, GameState.midScreenX - 39, GameState.midScreenY - 9);
            GeneralDrawUtil.DrawRightText("¢" + GameState.chits, GameState.midScreenX + 18, GameState.midScreenY - 9);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("you"), GameState.midScreenX + 8, GameState.midScreenY - 8);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("buy"), GameState.midScreenX + 13, GameState.midScreenY - 8);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("sell"), GameState.midScreenX + 18, GameState.midScreenY - 8);

            if (GameState.currentMenu != null)
            {
                // This shows a six-row window around the cursor, two entries above and three
                // below, drawn two rows apart. The selected entry is always on row midScreenY - 3,
                // beside the arrow.
                for (int i = -2; i <= 3; i++)
                {
                    int index = GameState.menuChoice + i;

                    // One addition or subtraction of the row count keeps index in range only when
                    // menuChoice is a valid row and the table has at least three rows. For
                    // example, with 10 rows and menuChoice 0 the window shows rows 8, 9, 0, 1, 2,
                    // 3. Tables shorter than six rows show some entries twice.
                    if (index < 0)
                    {
                        index += GameState.currentMenu.GetLength(0);
                    }

                    if (index >= GameState.currentMenu.GetLength(0))
                    {
                        index -= GameState.currentMenu.GetLength(0);
                    }

                    // Column 0 is the resource id, used for the name, the held count and the
                    // preview image. Column 1 fills the buy column and column 2 the sell column.
                    GeneralDrawUtil.DrawText(GameState.text.GetResourceName(GameState.currentMenu[index, 0]), GameState.midScreenX - 18, GameState.midScreenY - 3 + i * 2);
                    GeneralDrawUtil.DrawRightText("(x" + InventoryUtil.GetAmount(GameState.inventory, GameState.currentMenu[index, 0]) + ")", GameState.midScreenX + 8, GameState.midScreenY - 3 + i * 2);
                    GeneralDrawUtil.DrawRightText("¢" + GameState.currentMenu[index, 1], GameState.midScreenX + 13, GameState.midScreenY - 3 + i * 2);
                    GeneralDrawUtil.DrawRightText("¢" + GameState.currentMenu[index, 2], GameState.midScreenX + 18, GameState.midScreenY - 3 + i * 2);
                }

                GeneralDrawUtil.DrawText("→", GameState.midScreenX - 19, GameState.midScreenY - 3);
                GeneralDrawUtil.DrawBox(0, GameState.midScreenX - 39, GameState.midScreenY - 4, GameState.midScreenX - 21, GameState.midScreenY + 4);
                // The selected entry's preview is picked from Resource.items by its resource id.
                // It is drawn inside the small box to the left of the list.
                ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice, 0]], GameState.midScreenX - 38, GameState.midScreenY - 3);
            }

            // The help text and the leave option are drawn even when there is no current menu.
            GeneralDrawUtil.DrawText(GameState.text.GetText("buyHelp"), GameState.midScreenX - 19, GameState.midScreenY + 6);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("sellHelp"), GameState.midScreenX + 18, GameState.midScreenY + 6);
            GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 39, GameState.midScreenY + 8, 'l');
        }

        private static void DrawUi()
        {
            // UI box
            GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 9, 16, GameState.screenHeight);

            // Sound controls; this only works on Windows.
            if (ProgramUtil.isWindows)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            }

            // Quit
            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

            // Navigation box
            GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 16, GameState.screenHeight - 13, GameState.screenWidth, GameState.screenHeight);

            // Message menu controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 12, '`');
            GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 10, 'r');

            // Navigation menu controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 8, 'b');
            GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 6, 'v');
            GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'c');
            // Unlike the engineering screen, this list has an engineering entry on the bottom row
            // with key e, and the left box has no repair option.
            GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

            // New transmission message
            if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
            {
                GeneralDrawUtil.DrawButton(GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), 1, GameState.midScreenX - 10, -1, 2);
            }

            // Message
            if (GameState.message != null)
            {
                GeneralDrawUtil.DrawButton(GameState.message, 9, 18, GameState.screenHeight - 8);
            }

            // Warning
            if (GameState.warning != null)
            {
                // The warning is drawn after the message at the same spot, so a warning goes over
                // any message.
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 18, GameState.screenHeight - 8);
            }
        }
    }
}
