/*
 * Draws the engineering screen: a scene image, a centered panel listing the ship's addon slots and
 * damage slots, and the repair cost for the damage row picked by GameState.damageChoice, then the
 * shared side boxes and popups. All of it is read from GameState on each call, so the caller only
 * has to update that state before calling Draw. Panel rows are placed at fixed offsets from the
 * screen middle, so the list lengths decide whether rows collide.
 */
namespace Startron
{
    class EngineeringRendering
    {
        /// <summary>
        /// The panel is drawn first and the UI second, so the UI boxes, transmission banner and
        /// popups come after the panel in draw order.
        /// </summary>
        public static void Draw()
        {
            DrawEngineering();
            DrawUi();
        }

        private static void DrawEngineering()
        {
            ImageDrawUtil.DrawScene(Resource.engineeringScene);
            // The panel spans 40 columns and 22 rows around the middle, and its bottom edge is at
            // midScreenY + 12. The repair cost rows at midScreenY + 7 to + 11 still fall above
            // that edge.
            GeneralDrawUtil.DrawBox(1, GameState.midScreenX - 20, GameState.midScreenY - 10, GameState.midScreenX + 20, GameState.midScreenY + 12);
            GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.midScreenX - 19, GameState.midScreenY - 9);
            GeneralDrawUtil.DrawText(GameState.text.GetText("addons"), GameState.midScreenX - 19, GameState.midScreenY - 7);

            // Addon rows start at midScreenY - 5, one per slot, and the damage header sits at
            // midScreenY. Five slots fill rows -5 to -1, and a sixth would land on the header.
            for (short i = 0; i < GameState.addons.Length; i++)
            {
                GeneralDrawUtil.DrawText("[", GameState.midScreenX - 19, GameState.midScreenY + i - 5);
                GeneralDrawUtil.DrawText("]", GameState.midScreenX + 18, GameState.midScreenY + i - 5);

                // Codes 1 and 2 name the two known addons, and any other value, 0 included, shows
                // the empty-slot text. For example, addons {1, 0} puts the grabber on row
                // midScreenY - 5 and the empty text on midScreenY - 4.
                switch (GameState.addons[i])
                {
                    case 1:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("grabberAddon"), GameState.midScreenX - 17, GameState.midScreenY + i - 5);
                        break;
                    case 2:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("wormHoleAddon"), GameState.midScreenX - 17, GameState.midScreenY + i - 5);
                        break;
                    default:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("noAddon"), GameState.midScreenX - 17, GameState.midScreenY + i - 5);
                        break;
                }
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("damage"), GameState.midScreenX - 19, GameState.midScreenY);

            for (short i = 0; i < GameState.addons.Length; i++)
            {
                GeneralDrawUtil.DrawText("[", GameState.midScreenX - 19, GameState.midScreenY + i + 2);
                GeneralDrawUtil.DrawText("]", GameState.midScreenX + 18, GameState.midScreenY + i + 2);

                // Damage codes 1 to 4 each name a damaged system, and any other value shows the
                // no-damage text. Rows start at midScreenY + 2, so five rows reach midScreenY + 6,
                // just above the repair cost header at + 7.
                switch (GameState.damages[i])
                {
                    case 1:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("cosmosDriveDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
                        break;
                    case 2:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("systemDriveDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
                        break;
                    case 3:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("communicationsDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
                        break;
                    case 4:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("telepopperDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
                        break;
                    default:
                        GeneralDrawUtil.DrawText(GameState.text.GetText("noDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
                        break;
                }
            }

            // The arrow uses the same + 2 offset as the damage rows, so damageChoice 0 points at
            // the first damage row. It sits one column left of the brackets, on the panel's left
            // edge.
            GeneralDrawUtil.DrawText("→", GameState.midScreenX - 20, GameState.midScreenY + GameState.damageChoice + 2);

            BuildTemplate currentTemplate = null;

            // This takes the first template whose tile equals the selected damage code. The break
            // stops the scan, so later templates with the same tile are never used. With no match,
            // currentTemplate stays null and the cost section is skipped.
            foreach (BuildTemplate template in Constant.REPAIR_MENU)
            {
                if (template.tile == GameState.damages[GameState.damageChoice])
                {
                    currentTemplate = template;
                    break;
                }
            }

            if (currentTemplate != null)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("repairCost"), GameState.midScreenX - 19, GameState.midScreenY + 7);

                for (int i = 0; i < currentTemplate.resources.GetLength(0); i++)
                {
                    // Column 0 of resources is the resource id and column 1 the amount needed,
                    // shown next to what the inventory holds. For example, a row {id, 3} with one
                    // in stock prints the name followed by (1/3).
                    GeneralDrawUtil.DrawText(GameState.text.GetResourceName(currentTemplate.resources[i, 0]) + " (" + InventoryUtil.GetAmount(GameState.inventory, currentTemplate.resources[i, 0]) + "/" + currentTemplate.resources[i, 1] + ")", GameState.midScreenX - 19, GameState.midScreenY + 8 + i);
                }
            }
        }

        private static void DrawUi()
        {
            // UI box
            GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 9, 16, GameState.screenHeight);

            // Popup menu controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("repair"), 1, GameState.screenHeight - 6, 'p');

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

            // New transmission message
            if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
            {
                // The && stops before .seen is read when there is no transmission.
                // flashTransmission picks which of the two text keys is shown.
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
                // The warning uses the same position as the message and is drawn second, so with
                // both set the warning is drawn over the message.
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 18, GameState.screenHeight - 8);
            }
        }
    }
}
