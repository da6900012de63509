/*
 * Draws only the overlay for the overview screen: the lower-right navigation box with its key
 * labels, the incoming-transmission banner while the last transmission is unseen, and the message
 * and warning popups. No scene, backdrop or lower-left box is drawn here.
 */
namespace Startron
{
    class OverviewRendering
    {
        public static void Draw()
        {
            // Overview box
            GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 16, GameState.screenHeight - 13, GameState.screenWidth, GameState.screenHeight);

            // Log controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 12, '`');
            GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 10, 'r');

            // Overview controls
            GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 8, 'b');
            // No overview entry is drawn, so the row at screenHeight - 6 in the box stays empty.
            GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'c');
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
                // The warning uses the same position as the message and is drawn after it, so a
                // warning is drawn over any message.
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 18, GameState.screenHeight - 8);
            }
        }
    }
}
