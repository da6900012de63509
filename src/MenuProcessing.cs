/*
 * Drives the main menu. Keys generate a new cosmos on a background Task, load the saved one,
 * toggle the developer, item and unlimited-build flags, paint a 16 by 12 picture in developer
 * mode, and cycle the language. Generation and saving run as Tasks held in WriteUtil, and a Task
 * can be started only once. So the 100 ms housekeeping block swaps each finished Task for a fresh
 * unstarted one, and once both are unstarted it calls ReadUtil.CheckForCosmos again. Other timers
 * scroll the star field and age messages.
 */
using System.Threading.Tasks;
using System;

namespace Startron
{
    class MenuProcessing
    {
        private static long lastStarTime = 0;
        private static long lastGenerationTime = 0;
        private static long lastMessageUpdate = 0;

        /// <summary>
        /// Runs once, before the first Process call, so ReadUtil.CheckForCosmos has already run
        /// before the first key is read.
        /// </summary>
        static MenuProcessing ()
        {
            ReadUtil.CheckForCosmos(GameState.cosmosName);
        }

        public static void Process (Input input)
        {
            if (!GameState.keyLock)
            {
                // While savingTick is nonzero, generation is blocked and only P (load) is
                // accepted.
                if (GameState.savingTick == 0)
                {
                    if (GameState.cosmosExists)
                    {
                        // G with an existing cosmos starts the generation Task directly, while G
                        // without one starts it only when its Status is still Created.
                        if (input.gKey)
                        {
                            // cosmosExists is cleared first, so G and P in this branch stop
                            // responding until the housekeeping block re-runs the existence check.
                            // That block waits for both Tasks to be unstarted.
                            GameState.cosmosExists = false;
                            WriteUtil.generationThread.Start();
                        }
                        else if (input.pKey)
                        {
                            GameState.selectingLanguage = false;
                            // On success the game mode begins; on failure a warning is shown and
                            // the menu stays.
                            if (ReadUtil.LoadCosmos(GameState.cosmosName))
                            {
                                GameState.mode = MenuState.GAME;
                            }
                            else
                            {
                                GameUtil.SetWarning(GameState.text.GetText("missingFile"));
                            }
                        }
                    }
                    else if (input.gKey)
                    {
                        GameState.cosmosExists = false;
                        if (WriteUtil.generationThread.Status == TaskStatus.Created) WriteUtil.generationThread.Start();
                    }
                }
                else
                {
                    if (GameState.cosmosExists)
                    {
                        if (input.pKey)
                        {
                            GameState.selectingLanguage = false;
                            if (ReadUtil.LoadCosmos(GameState.cosmosName))
                            {
                                GameState.mode = MenuState.GAME;
                            }
                            else
                            {
                                GameUtil.SetWarning(GameState.text.GetText("missingFile"));
                            }
                        }
                    }
                }

                if (input.dKey)
                {
                    GameState.devMode = !GameState.devMode;
                    GameUtil.SetMessage("Developer mode " + (GameState.devMode ? "on" : "off"));
                }
                if (input.iKey)
                {
                    GameState.itemMode = !GameState.itemMode;
                    GameUtil.SetMessage("Item mode " + (GameState.itemMode ? "on" : "off"));
                }

                if (GameState.devMode)
                {
                    // Developer-mode picture editing: the cursor is clamped to columns 0 to 15 and
                    // rows 0 to 11, and the colour to 0 to 15. Enter or Space paints one cell, and
                    // F fills all 16 by 12 cells. The arrow keys here also reach the language
                    // selector below in the same frame.
                    if (input.upKey)
                    {
                        if (GameState.cursorY > 0)
                        {
                            GameState.cursorY--;
                        }
                    }
                    else if (input.downKey)
                    {
                        if (GameState.cursorY < 11)
                        {
                            GameState.cursorY++;
                        }
                    }
                    else if (input.leftKey)
                    {
                        if (GameState.cursorX > 0)
                        {
                            GameState.cursorX--;
                        }
                    }
                    else if (input.rightKey)
                    {
                        if (GameState.cursorX < 15)
                        {
                            GameState.cursorX++;
                        }
                    }
                    else if (input.minusKey)
                    {
                        if (GameState.drawColour > 0)
                        {
                            GameState.drawColour--;
                        }
                    }
                    else if (input.plusKey)
                    {
                        if (GameState.drawColour < 15)
                        {
                            GameState.drawColour++;
                        }
                    }
                    else if (input.enterKey || input.spaceKey)
                    {
                        GameState.picture[GameState.cursorX, GameState.cursorY] = GameState.drawColour;
                    }
                    else if (input.oKey)
                    {
                    }
                    else if (input.fKey)
                    {
                        for (int a = 0; a < 16; a++)
                        {
                            for (int b = 0; b < 12; b++)
                            {
                                GameState.picture[a, b] = GameState.drawColour;
                            }
                        }
                    }
                }

                if (input.uKey)
                {
                    GameState.buildUnlimited = !GameState.buildUnlimited;
                    GameUtil.SetMessage("Unlimited build mode " + (GameState.buildUnlimited ? "on" : "off"));
                }
                else if (input.lKey)
                {
                    GameState.selectingLanguage = !GameState.selectingLanguage;
                }

                // The selector wraps both ways: Up from 0 goes to the last language, and Down from
                // the last goes to 0. The language is switched at once, and newLanguage copies
                // whatever GameState.language becomes.
                if (GameState.selectingLanguage)
                {
                    if (input.upKey)
                    {
                        if (GameState.languageSelector > 0)
                        {
                            GameState.languageSelector--;
                        }
                        else
                        {
                            GameState.languageSelector = (byte)(Constant.LANGUAGES.Length - 1);
                        }
                        InitialisationUtil.SwitchLanguage(Constant.LANGUAGES[GameState.languageSelector]);
                        GameState.newLanguage = GameState.language;
                    }
                    else if (input.downKey)
                    {
                        if (GameState.languageSelector < (Constant.LANGUAGES.Length - 1))
                        {
                            GameState.languageSelector++;
                        }
                        else
                        {
                            GameState.languageSelector = 0;
                        }
                        InitialisationUtil.SwitchLanguage(Constant.LANGUAGES[GameState.languageSelector]);
                        GameState.newLanguage = GameState.language;
                    }
                }

                if (input.escapeKey || input.qKey)
                {
                    // Leaving (mode 0) is refused while the save Task is running.
                    if (WriteUtil.saveThread.Status != TaskStatus.Running)
                    {
                        GameState.mode = 0;
                    }
                }
            }

            long millis = ProgramUtil.GetMillis();
            // Star field scroll, one unit every 30 ms.
            if (millis >= lastStarTime + 30)
            {
                GameState.menuStarsX++;
                lastStarTime = millis;
            }

            if (millis >= lastGenerationTime + 100)
            {
                // Because of the else-if, only one Task is replaced per run. A completed
                // generation Task is handled first, and a completed save Task is replaced on a
                // later run.
                if (WriteUtil.generationThread.IsCompleted)
                {
                    WriteUtil.generationThread = new Task(() =>
                    {
                        CosmosGenerator.Generate();
                    });
                }
                else if (WriteUtil.saveThread.IsCompleted)
                {
                    WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
                }

                // The existence check runs only when both Tasks are in the Created state, that is,
                // after any generation or save has finished and been replaced.
                if (WriteUtil.generationThread.Status.Equals(TaskStatus.Created))
                {
                    if (WriteUtil.saveThread.Status.Equals(TaskStatus.Created))
                    {
                        ReadUtil.CheckForCosmos(GameState.cosmosName);
                    }
                }

                // savingTick counts down once per 100 ms, so a value of 20 blocks generation for
                // about 2 s.
                if (GameState.savingTick > 0)
                {
                    GameState.savingTick--;
                }

                lastGenerationTime = millis;
            }

            if (millis >= lastMessageUpdate + 100)
            {
                // Message lifetime in 100 ms steps; at 0, both message and warning are cleared on
                // every run.
                if (GameState.messageTick > 0)
                {
                    GameState.messageTick--;
                }
                else
                {
                    GameState.message = null;
                    GameState.warning = null;
                }

                lastMessageUpdate = millis;
            }
        }
    }
}
