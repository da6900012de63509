/*
 * Draws the space-station screens of a text-mode game and the separate transmissions viewer,
 * reading everything from the shared GameState and drawing through the draw-utility classes. Draw
 * paints the backdrop first, then the current room, then the fixed corner panels, so each layer
 * lands on top of the one before. Rooms that show the station interior use Draw3D, which projects
 * map nodes, queues faces and lines into the 3D buffers and then flushes them. The promenade view
 * places its room buttons by camera angle and by the projected x of chosen nodes, so it depends on
 * Draw3D having just run. Shop rooms share DrawShop, which lists a scrolling window of the current
 * menu.
 */
using System;
using static Startron.Constant;
using Startron.RockBlaster;
using Startron.Spacejack;

namespace Startron
{
    class StationRendering
    {
        public static void Draw()
        {
            SpaceDrawUtil.DrawBackdrop();

            DrawRooms();

            DrawGeneralUi();
        }

        /// <summary>
        /// Star field twice the screen width, so horizontal scrolling can wrap around without
        /// repeating within one screen. Non-zero cells are stars; the value picks the brightness.
        /// </summary>
        private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth * 2, GameState.screenHeight);
        /// <summary>
        /// Scrolls the star field with the camera and wraps each star back into the field, drawing
        /// value 1 as colour 15, 2 as colour 7 and any other non-zero value as colour 8.
        /// </summary>
        public static void DrawBackdrop()
        {
            for (short sx = 0; sx < GameState.screenWidth * 2; sx++)
            {
                for (short sy = 0; sy < GameState.screenHeight; sy++)
                {
                    if (stars[sx, sy] > 0)
                    {
                        // Yaw moves stars three columns per degree; pitch moves them one row per
                        // degree. Example: with a screen 80 wide (a field of 160) and cam3DAY 10,
                        // the star at sx 5 gets dx -25 and wraps to 135.
                        int dx = sx - (int)GameState.cam3DAY * 3;
                        int dy = sy - (int)GameState.cam3DAX;
                        while (dx < 0) dx += GameState.screenWidth * 2;
                        while (dx >= GameState.screenWidth * 2) dx -= GameState.screenWidth * 2;
                        while (dy < 0) dy += GameState.screenHeight;
                        while (dy >= GameState.screenHeight) dy -= GameState.screenHeight;

                        GeneralDrawUtil.DrawCharacter(stars[sx, sy] == 1 ? (short)15 : (stars[sx, sy] == 2 ? (short)7 : (short)8), 0, '.', dx, dy);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the 3D view in a fixed order: clear buffers, project nodes, queue faces, fill
        /// ceilings and floors, stroke outline lines when the map has no ceiling, draw walls, then
        /// copy the buffer to the screen. Faces and lines read the node fields set in the first
        /// pass.
        /// </summary>
        public static void Draw3D()
        {
            Graphics3DUtil.ClearBuffers();
            int ni = 0;
            foreach (Node3D node in GameState.currentMap.nodes)
            {
                if (node != null)
                {
                    // Bearing from the camera to the node in degrees, offset by the camera yaw.
                    node.angleToNode = GameState.cam3DAY + Math.Atan2(GameState.cam3DX - node.x, node.z - GameState.cam3DZ) * 180 / Math.PI;
                    double bearingSine = Math.Sin(node.angleToNode * Math.PI / 180);
                    double heightScale = 1 - bearingSine * 0.1;
                    // The sine of the bearing gives the screen column, up to 150 columns either
                    // side of centre. The same sine also scales height between 0.9 and 1.1.
                    node.drawX = (int)(GameState.midScreenX - bearingSine * 150);
                    // Height falls with the log of ground distance. At distance 1 it is 45, at 10
                    // it is 20, and at 100 it would be -5, which the next line clamps to 0.
                    node.drawY = heightScale * (45 - 25 * Math.Log10(Math.Sqrt((GameState.cam3DX - node.x) * (GameState.cam3DX - node.x) + (GameState.cam3DZ - node.z) * (GameState.cam3DZ - node.z))));
                    if (node.drawY < 0) node.drawY = 0;
                }
                // Counts visited slots, null ones included, and stops once lastNode slots have
                // been seen. This bounds the scan to the used part of the array.
                ni++; if (ni >= GameState.currentMap.lastNode) break;
            }
            int fi = 0;
            foreach (Face3D face in GameState.currentMap.faces)
            {
                if (face != null)
                {
                    Node3D a = GameState.currentMap.nodes[face.nodeIndexA];
                    Node3D b = GameState.currentMap.nodes[face.nodeIndexB];
                    // A face is only queued when its first node projects left of its second, so a
                    // face seen from its back side, with its ends swapped on screen, is skipped.
                    if (a.drawX < b.drawX)
                    {
                        double aAngle = a.angleToNode;
                        double bAngle = b.angleToNode;
                        // Lifts the smaller angle by 360 when the two differ by more than 180, so
                        // the average lies on the short arc. Example: 350 and 10 become 350 and
                        // 370, giving 360.
                        if (aAngle < bAngle - 180) aAngle += 360;
                        if (bAngle < aAngle - 180) bAngle += 360;
                        double fixedRelativeAngle = ProgramUtil.WrapValue((aAngle + bAngle) / 2.0);
                        // The two windows cover the same ±120 degrees, whether the midpoint is
                        // written near 0 or near 360.
                        if ((fixedRelativeAngle < 120 && fixedRelativeAngle > -120) || (fixedRelativeAngle < 480 && fixedRelativeAngle > 240))
                        {
                            // The buffer type comes from the face's texture. Screen rows are
                            // measured up and down from the bottom by twice the projected height,
                            // and the last value is the node's height above the camera, doubled.
                            Graphics3DUtil.AddFaceToDepthBuffer(Resource.textures[face.textureIndex].bufferType, face.textureIndex, a.drawX, (int)(GameState.screenHeight - a.drawY * 2), b.drawX, (int)(GameState.screenHeight + b.drawY * 2), (int)((a.y - GameState.cam3DY) * 2));
                        }
                    }
                }
                fi++; if (fi >= GameState.currentMap.lastFace) break;
            }
            Graphics3DUtil.DrawCeilingsAndFloors();

            // Outline lines are only drawn on maps without a ceiling.
            if (!GameState.currentMap.drawCeiling)
            {
                int li = 0;
                foreach (Line3D line in GameState.currentMap.lines)
                {
                    if (line != null)
                    {
                        Node3D a = GameState.currentMap.nodes[line.nodeIndexA];
                        Node3D b = GameState.currentMap.nodes[line.nodeIndexB];
                        double aAngle = a.angleToNode;
                        double bAngle = b.angleToNode;
                        if (aAngle < bAngle - 180) aAngle += 360;
                        if (bAngle < aAngle - 180) bAngle += 360;
                        double fixedRelativeAngle = ProgramUtil.WrapValue((aAngle + bAngle) / 2.0);
                        // Lines use a narrower ±60 degree window than faces.
                        if ((fixedRelativeAngle < 60 && fixedRelativeAngle > -60) || (fixedRelativeAngle < 420 && fixedRelativeAngle > 300))
                        {
                            // The line is kept if either end lies within 80 columns beyond the
                            // screen edges.
                            if (a.drawX >= -80 && a.drawX < GameState.screenWidth + 80 || b.drawX >= -80 && b.drawX < GameState.screenWidth + 80)
                            {
                                double aRelativeDrawZ, bRelativeDrawZ;
                                // Top lines sit at the node height; the others are mirrored below
                                // it.
                                if (line.top)
                                {
                                    aRelativeDrawZ = a.y;
                                    bRelativeDrawZ = b.y;
                                }
                                else
                                {
                                    aRelativeDrawZ = -a.y;
                                    bRelativeDrawZ = -b.y;
                                }
                                // Three strokes one column apart give a thick line, the left one
                                // in the light colour and the other two in the dark.
                                Graphics3DUtil.DrawLine(line.lightColour, a.drawX - 1, (int)(GameState.screenHeight - (a.drawY + aRelativeDrawZ - GameState.cam3DY) * 2), b.drawX - 1, (int)(GameState.screenHeight - (b.drawY + bRelativeDrawZ - GameState.cam3DY) * 2));
                                Graphics3DUtil.DrawLine(line.darkColour, a.drawX, (int)(GameState.screenHeight - (a.drawY + aRelativeDrawZ - GameState.cam3DY) * 2), b.drawX, (int)(GameState.screenHeight - (b.drawY + bRelativeDrawZ - GameState.cam3DY) * 2));
                                Graphics3DUtil.DrawLine(line.darkColour, a.drawX + 1, (int)(GameState.screenHeight - (a.drawY + aRelativeDrawZ - GameState.cam3DY) * 2), b.drawX + 1, (int)(GameState.screenHeight - (b.drawY + bRelativeDrawZ - GameState.cam3DY) * 2));
                            }
                        }
                    }
                    li++; if (li >= GameState.currentMap.lastLine) break;
                }
            }

            Graphics3DUtil.DrawWalls();

            Graphics3DUtil.DrawScreenBuffer();
        }

        /// <summary>
        /// Draws the room selected by GameState.room, then any message or warning as a button near
        /// the top left. The current entity is only used by the default promenade view.
        /// </summary>
        public static void DrawRooms()
        {
            Entity current = GameUtil.GetCurrentEntity();
            switch (GameState.room)
            {
                // The database room shows the 3D view behind a text panel holding one page of
                // database rows.
                case GameState.ROOM_DATABASE:
                    Draw3D();

                    GeneralDrawUtil.DrawBox(1, GameState.midScreenX - 30, GameState.midScreenY - 10, GameState.midScreenX + 30, GameState.midScreenY + 10);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("database"), GameState.midScreenX - 29, GameState.midScreenY - 9);
                    for (int row = 0; row < GameState.text.database.GetLength(1); row++)
                    {
                        // The database table is indexed by page and then row, with the row count
                        // taken from the table's second dimension.
                        GeneralDrawUtil.DrawText(GameState.text.database[GameState.page, row], GameState.midScreenX - 29, GameState.midScreenY - 7 + row);
                    }
                    // Pages are shown from 1: page 0 of a three-page table reads as page 1 of 3.
                    GeneralDrawUtil.DrawRightText(GameState.text.GetText("page") + (GameState.page + 1) + GameState.text.GetText("of") + GameState.text.database.GetLength(0), GameState.midScreenX + 28, GameState.midScreenY + 8);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 29, GameState.midScreenY + 8, 'l');
                    break;

                case GameState.ROOM_BAR:
                    // Every third entity value shows the arcade version of the bar, with its
                    // rock-blaster button.
                    if (GameState.inEntity % 3 == 0)
                    {
                        ImageDrawUtil.DrawScene(Resource.barcadeScene);
                        GeneralDrawUtil.DrawButton(GameState.text.GetText("rockBlaster"), 1, GameState.screenWidth - 25, GameState.midScreenY - 13, 0, 'a');
                    }
                    else ImageDrawUtil.DrawScene(Resource.barScene);

                    // Without a conversation the bar acts as a shop with talk and Spacejack
                    // prompts; with one it shows the patron's dialogue.
                    if (GameState.conversation == null)
                    {
                        DrawShop(GameState.text.GetText("bar"));
                        GeneralDrawUtil.DrawText(GameState.text.GetText("talk"), GameState.midScreenX, GameState.midScreenY + 8, 't');
                        GeneralDrawUtil.DrawText(GameState.text.GetText("playSpacejack"), GameState.midScreenX - 19, GameState.midScreenY + 8, 'p');
                    }
                    else
                    {
                        // The dialogue boxes grow with the conversation's line count. With three
                        // lines the outer box ends at row 32 and the leave prompt sits at row 30.
                        GeneralDrawUtil.DrawBox(1, 10, 20, 76, 29 + GameState.conversation.lineCount);
                        GeneralDrawUtil.DrawText(GameState.text.GetText("randomPatron"), 11, 21);
                        GeneralDrawUtil.DrawBox(0, 11, 23, 19, 27);
                        GeneralDrawUtil.DrawBox(0, 20, 23, 74, 26 + GameState.conversation.lineCount);
                        ImageDrawUtil.DrawCharacterFrame(GameState.conversation.frame, 12, 23);
                        GeneralDrawUtil.DrawMultilineText(GameState.conversation.text, 21, 24);
                        GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), 11, 27 + GameState.conversation.lineCount, 'l');
                    }
                    GeneralDrawUtil.DrawMarquee(GameState.headline, GameState.screenWidth - 33, 7, GameState.screenWidth - 18);
                    break;

                case GameState.ROOM_PARTS:
                    ImageDrawUtil.DrawScene(Resource.partsScene);
                    DrawShop(GameState.text.GetText("partsShop"));
                    break;

                // The add-on shop draws a fixed five-row list, not DrawShop.
                case GameState.ROOM_ADDONS:
                    ImageDrawUtil.DrawScene(Resource.addonsScene);

                    GeneralDrawUtil.DrawBox(6, GameState.midScreenX - 40, GameState.midScreenY - 5, GameState.midScreenX + 20, GameState.midScreenY + 6);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("addonsShop"), GameState.midScreenX - 39, GameState.midScreenY - 4);
                    GeneralDrawUtil.DrawRightText("¢" + GameState.chits, GameState.midScreenX + 18, GameState.midScreenY - 4);
                    GeneralDrawUtil.DrawRightText(GameState.text.GetText("buy"), GameState.midScreenX + 18, GameState.midScreenY - 2);
                    // The arrow row is midScreenY plus menuChoice, so choices 0 to 4 line up with
                    // the five rows below.
                    GeneralDrawUtil.DrawText("→", GameState.midScreenX - 19, GameState.midScreenY + GameState.menuChoice);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("grabberAddon"), GameState.midScreenX - 18, GameState.midScreenY);
                    // Add-on prices are read from column 1 of ADDONS_MENU, one table row per
                    // listed item.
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

                case GameState.ROOM_SCRAP:
                    ImageDrawUtil.DrawScene(Resource.scrapScene);
                    DrawShop(GameState.text.GetText("scrapShop"));
                    break;

                // The two minigame rooms hand all drawing to their own renderers.
                case GameState.ROOM_ROCK_BLASTER:
                    RockBlasterRendering.Draw();
                    break;

                case GameState.ROOM_PIRATE:
                    ImageDrawUtil.DrawScene(Resource.pirateScene);
                    DrawShop(GameState.text.GetText("pirateHideout"));
                    break;

                case GameState.ROOM_SPACEJACK:
                    SpacejackRendering.Draw();
                    break;

                // Promenade view: the 3D station plus buttons that appear only while the camera
                // yaw is inside each doorway's angle window.
                default:
                    Draw3D();
                    GeneralDrawUtil.DrawButton(current.name, 1, GameState.midScreenX - 4 * 2, 0, 2);
                    // The database button shows both for yaw 0–20 and for 340–360, covering the
                    // wrap at 360 with the same node. At yaw 12–20 it shares the screen with the
                    // next button.
                    if (GameState.cam3DAY >= 0 && GameState.cam3DAY <= 20) GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, GameState.currentMap.nodes[42].drawX, GameState.midScreenY, 1, 'd');
                    if (GameState.cam3DAY >= 12 && GameState.cam3DAY <= 42)
                    {
                        // Even entity values offer the add-ons shop and odd ones the parts shop,
                        // at the same spot.
                        if (GameState.inEntity % 2 == 0) GeneralDrawUtil.DrawButton(GameState.text.GetText("addonsShop"), 1, GameState.currentMap.nodes[21].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'a');
                        else GeneralDrawUtil.DrawButton(GameState.text.GetText("partsShop"), 1, GameState.currentMap.nodes[21].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'p');
                    }
                    if (GameState.cam3DAY >= 102 && GameState.cam3DAY <= 132) GeneralDrawUtil.DrawButton(GameState.text.GetText("scrapShop"), 1, GameState.currentMap.nodes[9].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'c');
                    if (GameState.cam3DAY >= 160 && GameState.cam3DAY <= 200) GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, GameState.currentMap.nodes[44].drawX, GameState.midScreenY, 1, 'd');
                    if (GameState.cam3DAY >= 238 && GameState.cam3DAY <= 270) GeneralDrawUtil.DrawButton(GameState.text.GetText("leave"), 1, GameState.currentMap.nodes[15].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'l');
                    if (GameState.cam3DAY >= 282 && GameState.cam3DAY <= 312) GeneralDrawUtil.DrawButton(GameState.text.GetText("bar"), 1, GameState.currentMap.nodes[17].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'b');
                    if (GameState.cam3DAY >= 340 && GameState.cam3DAY <= 360) GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, GameState.currentMap.nodes[42].drawX, GameState.midScreenY, 1, 'd');
                    break;
            }

            if (GameState.message != null) GeneralDrawUtil.DrawButton(GameState.message, 9, 1, 5, 4);
            if (GameState.warning != null) GeneralDrawUtil.DrawButton(GameState.warning, 4, 1, 5, 4);
        }

        /// <summary>
        /// Shared shop panel: title, chit balance, column headers and a six-row window around the
        /// current choice. The item image and arrow are shown only when a menu is set.
        /// </summary>
        private static void DrawShop(string title)
        {
            GeneralDrawUtil.DrawBox(6, GameState.midScreenX - 40, GameState.midScreenY - 10, GameState.midScreenX + 20, GameState.midScreenY + 10);
            GeneralDrawUtil.DrawText(title, GameState.midScreenX - 39, GameState.midScreenY - 9);
            GeneralDrawUtil.DrawRightText("¢" + GameState.chits, GameState.midScreenX + 18, GameState.midScreenY - 9);
            // Headers are right-aligned to the same columns (+8, +13 and +18) as the owned count,
            // buy price and sell price in each row.
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("you"), GameState.midScreenX + 8, GameState.midScreenY - 8);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("buy"), GameState.midScreenX + 13, GameState.midScreenY - 8);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("sell"), GameState.midScreenX + 18, GameState.midScreenY - 8);

            if (GameState.currentMenu != null)
            {
                // Shows two rows above the choice and three below, two screen lines apart, with
                // the selected row (i = 0) at midScreenY - 3.
                for (int i = -2; i <= 3; i++)
                {
                    int ii = GameState.menuChoice + i;
                    // Wraps the index once in each direction. Example: with a four-row menu and
                    // choice 0, i = -2 gives index 2. A single correction only stays in range when
                    // the menu has at least three rows.
                    if (ii < 0) ii += GameState.currentMenu.GetLength(0);
                    if (ii >= GameState.currentMenu.GetLength(0)) ii -= GameState.currentMenu.GetLength(0);
                    // Menu column 0 is the item id used for the name, owned count and image;
                    // columns 1 and 2 are the buy and sell prices.
                    GeneralDrawUtil.DrawText(GameState.text.GetResourceName(GameState.currentMenu[ii, 0]), GameState.midScreenX - 18, GameState.midScreenY - 3 + i * 2);
                    GeneralDrawUtil.DrawRightText("(x" + InventoryUtil.GetAmount(GameState.inventory, GameState.currentMenu[ii, 0]) + ")", GameState.midScreenX + 8, GameState.midScreenY - 3 + i * 2);
                    GeneralDrawUtil.DrawRightText("¢" + GameState.currentMenu[ii, 1], GameState.midScreenX + 13, GameState.midScreenY - 3 + i * 2);
                    GeneralDrawUtil.DrawRightText("¢" + GameState.currentMenu[ii, 2], GameState.midScreenX + 18, GameState.midScreenY - 3 + i * 2);
                }
                GeneralDrawUtil.DrawText("→", GameState.midScreenX - 19, GameState.midScreenY - 3);
                GeneralDrawUtil.DrawBox(0, GameState.midScreenX - 39, GameState.midScreenY - 4, GameState.midScreenX - 21, GameState.midScreenY + 4);
                ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice, 0]], GameState.midScreenX - 39 + 1, GameState.midScreenY - 4 + 1);
            }
            GeneralDrawUtil.DrawText(GameState.text.GetText("buyHelp"), GameState.midScreenX - 19, GameState.midScreenY + 6);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("sellHelp"), GameState.midScreenX + 18, GameState.midScreenY + 6);
            GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 39, GameState.midScreenY + 8, 'l');
        }

        /// <summary>
        /// Draws the bottom corner panels, the incoming-transmission banner and a second copy of
        /// any message or warning beside the left panel.
        /// </summary>
        private static void DrawGeneralUi()
        {
            GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 9, 16, GameState.screenHeight);
            // The music toggle is only offered when running on Windows.
            if (ProgramUtil.isWindows) GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

            GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 16, GameState.screenHeight - 13, GameState.screenWidth, GameState.screenHeight);
            GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 12, '`');
            // The ‼ marker blinks with flashTransmission.
            GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 10, 'r');
            if (GameState.room == GameState.ROOM_PROMENADE) GeneralDrawUtil.DrawText(GameState.text.GetText("walk"), GameState.screenWidth - 15, GameState.screenHeight - 8);

            // The banner shows only while the newest transmission is unseen, switching between its
            // two texts as flashTransmission toggles.
            if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen) GeneralDrawUtil.DrawButton(GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), 1, GameState.midScreenX - 10, -1, 2);
            if (GameState.message != null) GeneralDrawUtil.DrawButton(GameState.message, 9, 18, GameState.screenHeight - 8);
            if (GameState.warning != null) GeneralDrawUtil.DrawButton(GameState.warning, 4, 18, GameState.screenHeight - 8);
        }
    }

    /// <summary>
    /// Draws the transmission log viewer for the entry at viewingTransmission, or an empty-state
    /// panel when none is selected.
    /// </summary>
    class TransmissionsRendering
    {
        /// <summary>
        /// One shared generator, so scrambled text comes out different on each redraw and flickers.
        /// </summary>
        private static readonly Random random = new Random();
        public static void Draw()
        {
            Transmission transmission = null;
            // The index is only checked against the upper end of the list.
            if (GameState.transmissions != null && GameState.viewingTransmission < GameState.transmissions.Count) transmission = GameState.transmissions[GameState.viewingTransmission];
            int length = 0;
            if (transmission == null)
            {
                GeneralDrawUtil.DrawBox(1, 1, 10, 67, 19);
                GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions"), 2, 11);
                GeneralDrawUtil.DrawBox(0, 2, 13, 10, 17);
                GeneralDrawUtil.DrawBox(0, 11, 13, 65, 16);
                GeneralDrawUtil.DrawText(GameState.text.GetText("noTransmissions"), 12, 14);
            }
            else
            {
                length = transmission.lineCount;
                // Box heights grow with the transmission's line count; the footer below moves down
                // by the same amount.
                GeneralDrawUtil.DrawBox(1, 1, 10, 67, 19 + length);
                GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions"), 2, 11);
                GeneralDrawUtil.DrawBox(0, 2, 13, 10, 17);
                GeneralDrawUtil.DrawBox(0, 11, 13, 65, 16 + length);
                // Shows static, alternating frames 24 and 25 with the flash flag, when the
                // transmission's own frame is one of them, when damage 3 is present, or until the
                // static timer passes.
                if (transmission.frame == 24 || transmission.frame == 25 || AttributeUtil.Contains(GameState.damages, 3) || GameState.transmissionStaticUpdate > ProgramUtil.GetMillis()) ImageDrawUtil.DrawCharacterFrame((byte)(GameState.flash ? 24 : 25), 3, 13);
                else ImageDrawUtil.DrawCharacterFrame(transmission.frame, 3, 13);
                // Damage 3 also garbles the text.
                if (AttributeUtil.Contains(GameState.damages, 3))
                {
                    String scrambled = "";
                    foreach (String str in transmission.text.Split("<br/>"))
                    {
                        for (int i = 0; i < str.Length; i++)
                        {
                            char c = str[i];
                            // Each character has a 1 in 10 chance each of becoming a random
                            // capital, a random lowercase letter or a random digit. In the other 7
                            // cases in 10 it is kept.
                            switch (random.Next(10))
                            {
                                case 0: scrambled += (char)('A' + random.Next('Z' - 'A' + 1)); break;
                                case 1: scrambled += (char)('a' + random.Next('z' - 'a' + 1)); break;
                                case 2: scrambled += (char)('0' + random.Next('9' - '0' + 1)); break;
                                default: scrambled += c; break;
                            }
                        }
                        // Puts back the line-break marker removed by Split, including after the
                        // last segment.
                        scrambled += "<br/>";
                    }
                    GeneralDrawUtil.DrawMultilineText(scrambled, 12, 14);
                }
                else GeneralDrawUtil.DrawMultilineText(transmission.text, 12, 14);
            }
            if (GameState.transmissions != null && GameState.transmissions.Count > 0)
            {
                // Shows a 1-based position. With viewingTransmission 0 and five transmissions it
                // reads 1 of 5.
                GeneralDrawUtil.DrawText((GameState.viewingTransmission + 1).ToString() + GameState.text.GetText("of") + GameState.transmissions.Count, 11, 17 + length);
                GeneralDrawUtil.DrawRightText(GameState.text.GetText("scrollTransmissions"), 65, 17 + length);
            }
        }
    }
}
