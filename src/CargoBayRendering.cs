/*
 * Renders the cargo bay screen: the cargo bay image, a box listing 32 inventory slots with an
 * arrow on the selected one, an image preview of that slot, and the corner menus. Column 0 of a
 * GameState.inventory row indexes Resource.items and names the item, and column 1 is shown as its
 * count. GameState.cargoChoice selects both the previewed row and the arrow row. The bottom-left
 * box grows to show the beamDown text only while in a system at a planet, moon or terrestrial
 * entity.
 */
namespace Startron {
    class CargoBayRendering {
        // Draws the entire cargo bay scene.
        public static void Draw() {
            DrawCargoBay();
            DrawUi();
        }

        // Renders the cargo bay hold box
        static void DrawCargoBay() {
            // The scene is drawn first so the boxes and text land over it. offsetY shifts the
            // layout up, so the outer box spans midScreenY - 16 to midScreenY + 20.
            ImageDrawUtil.DrawScene(Resource.cargoBayScene);
            const sbyte offsetY = 16;

            GeneralDrawUtil.DrawBox(
                1,
                GameState.midScreenX - 40,
                GameState.midScreenY - offsetY,
                GameState.midScreenX + 20,
                GameState.midScreenY + offsetY + 4
            );

            // The preview box sits at the left inside the outer box, left of the slot list.
            GeneralDrawUtil.DrawBox(
                0,
                GameState.midScreenX - 39,
                (GameState.midScreenY + 3) - offsetY,
                GameState.midScreenX - 21,
                (GameState.midScreenY + 11) - offsetY
            );

            // A slot counts as filled only when its column 0 is non-zero and its count is
            // positive. Otherwise the noCargo text is centred in the preview box.
            if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0) {
                ImageDrawUtil.DrawImage(
                    Resource.items[GameState.inventory[GameState.cargoChoice, 0]],
                    GameState.midScreenX - 38,
                    (GameState.midScreenY + 4) - offsetY
                );
            }
            else {
                GeneralDrawUtil.DrawCentreText(
                    GameState.text.GetText("noCargo"),
                    GameState.midScreenX - 30,
                    (GameState.midScreenY + 6) - offsetY
                );
            }

            GeneralDrawUtil.DrawText(
                GameState.text.GetText("cargoBay"),
                GameState.midScreenX - 39,
                (GameState.midScreenY + 1) - offsetY
            );

            // Rows for slots 0 to 31 run from midScreenY - 13 (i = 0: 3 + 0 - 16) to midScreenY +
            // 18 (i = 31), inside the outer box. Brackets appear on every row but names only for
            // filled slots, so inventory needs at least 32 rows and cargoChoice must stay within 0
            // to 31.
            for (byte i = 0; i < 32; i++) {
                GeneralDrawUtil.DrawText(
                    "[",
                    GameState.midScreenX - 18,
                    (GameState.midScreenY + 3 + i) - offsetY
                );

                GeneralDrawUtil.DrawText(
                    "]",
                    GameState.midScreenX + 18,
                    (GameState.midScreenY + 3 + i) - offsetY
                );

                if (GameState.inventory[i, 0] != 0 && GameState.inventory[i, 1] > 0) {
                    GeneralDrawUtil.DrawText(
                        GameState.text.GetResourceName((byte)GameState.inventory[i, 0]) + " (x" + GameState.inventory[i, 1].ToString() + ")",
                        GameState.midScreenX - 17,
                        (GameState.midScreenY + 3 + i) - offsetY
                    );
                }
            }

            // Highlighted cargo.
            GeneralDrawUtil.DrawText(
                "→",
                GameState.midScreenX - 20,
                (GameState.midScreenY + 3 + GameState.cargoChoice) - offsetY
            );
        }

        // Renders the cargo bay UI.
        static void DrawUi() {
            // The box is 7 rows tall only in a system at a planet, moon or terrestrial entity, and
            // 5 rows otherwise. The beamDown row at screenHeight - 6 fits only in the taller box
            // and is shown only when the selected slot is filled.
            if (GameState.location == LocationState.IN_SYSTEM) {
                Entity currentEntity = GameUtil.GetCurrentEntity();

                if (currentEntity != null && (
                    currentEntity.type == EntityState.PLANET ||
                    currentEntity.type == EntityState.MOON ||
                    currentEntity.type == EntityState.TERRESTRIAL
                )) {
                    GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 7, 16, GameState.screenHeight);

                    if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0) {
                        GeneralDrawUtil.DrawText(GameState.text.GetText("beamDown"), 1, GameState.screenHeight - 6);
                    }
                }
                else {
                    GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 5, 16, GameState.screenHeight);
                }
            }
            else {
                GeneralDrawUtil.DrawBox(6, 0, GameState.screenHeight - 5, 16, GameState.screenHeight);
            }

            if (ProgramUtil.isWindows) {
                GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 4, 'm');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

            // Same box as the bridge menu, but bridge takes the readyroom row and the row at
            // screenHeight - 4 is left empty.
            GeneralDrawUtil.DrawBox(6, GameState.screenWidth - 16, GameState.screenHeight - 13, GameState.screenWidth, GameState.screenHeight);
            GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 12, '`');
            GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 10, 'r');
            GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 8, 'b');
            GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 6, 'v');
            GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

            if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen) {
                GeneralDrawUtil.DrawButton(
                    GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"),
                    1,
                    GameState.midScreenX - 10,
                    -1,
                    2
                );
            }

            if (GameState.message != null) {
                GeneralDrawUtil.DrawButton(GameState.message, 9, 18, GameState.screenHeight - 8);
            }

            if (GameState.warning != null) {
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 18, GameState.screenHeight - 8);
            }
        }
    }
}
