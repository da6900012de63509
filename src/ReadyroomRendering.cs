/*
 * Draws the ready room: the space backdrop, the room scene, a shelf of sixteen collectible slots,
 * and the UI. Slot i stands for tile id 240 + i. Owned collectibles are found in
 * GameState.collectibles. The slot in GameState.lookingAtCollectible gets a marker on flash frames
 * and, when owned, a name label.
 */
namespace Startron
{
    class ReadyroomRendering
    {
        public static void Draw()
        {
            SpaceDrawUtil.DrawBackdrop();

            DrawReadyroom();
            DrawUi();
        }

        private static void DrawReadyroom()
        {
            ImageDrawUtil.DrawScene(Resource.readyroomScene);

            // Slots 0 to 7 form the lower row and 8 to 15 the upper row, ten columns apart
            // starting at x 40. For example, slot 10 is column 2 of the upper row, with its image
            // at (60, 10), its marker at (65, 9) and tile 250.
            for (byte i = 0; i < 16; i++)
            {
                // The marker depends only on the cursor and GameState.flash, so it also appears
                // over an empty slot.
                if (GameState.lookingAtCollectible == i && GameState.flash)
                {
                    if (i >= 8)
                    {
                        GeneralDrawUtil.DrawCharacter(1, '▼', 45 + (i - 8) * 10, 9);
                    }
                    else
                    {
                        GeneralDrawUtil.DrawCharacter(1, '▼', 45 + i * 10, 18);
                    }
                }

                // Tile ids 240 to 255 stay within byte range, which the (byte) cast for the name
                // lookup relies on.
                if (AttributeUtil.Contains(GameState.collectibles, i + 240))
                {
                    if (i >= 8)
                    {
                        ImageDrawUtil.DrawImage(Resource.items[i + 240], 40 + (i - 8) * 10, 10);
                    }
                    else
                    {
                        ImageDrawUtil.DrawImage(Resource.items[i + 240], 40 + i * 10, 19);
                    }

                    // The name label appears only for an owned collectible under the cursor.
                    if (GameState.lookingAtCollectible == i)
                    {
                        GeneralDrawUtil.DrawButton(GameState.text.GetTileName((byte)(i + 240)), 1, 40, 4);
                    }
                }
            }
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

            // Log controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 12, '`');
            GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 10, 'r');

            // Overview controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 8, 'b');
            GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 6, 'v');
            GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'c');
            GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

            // Info bar
            GeneralDrawUtil.DrawBox(1, 18, GameState.screenHeight - 3, 34, GameState.screenHeight);
            // The info bar spans columns 18 to 34 on the last three rows. It sits below the
            // popups, whose top-left is at (18, screenHeight - 8).
            GeneralDrawUtil.DrawText(GameState.text.GetText("shelfSelect"), 19, GameState.screenHeight - 2);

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
