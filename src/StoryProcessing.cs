/*
 * Advances a linear story kept in GameState.storyPoint. Each stage checks one condition, sends a
 * story transmission and moves to the next stage. The stages are separate ifs run in order, so
 * several stages can advance in one call when later conditions already hold. For example, at stage
 * 3 with poweredMineFlag set, stage 4 checks the map for a refinery straight away.
 */
namespace Startron
{
    class StoryProcessing
    {
        public static void Process()
        {
            if (GameState.storyPoint == 0)
            {
                // story1 is sent only when the clock reads exactly 10 and the transmission list is
                // still empty, which keeps it from repeating.
                if (GameState.cosmosClock == 10 && GameState.transmissions.Count == 0)
                {
                    GameUtil.SendTransmission(0, 0, 1, GameState.text.GetText("story1"));
                }
            }

            // Opening the captain's log at stage 0 sends story2 and advances, whether or not
            // story1 has been sent.
            if (GameState.storyPoint == 0 && GameState.captainsLogOpen)
            {
                GameUtil.SendTransmission(0, GameState.text.GetText("story2"));
                GameState.storyPoint++;
            }

            if (GameState.storyPoint == 1)
            {
                // Stage 1 waits until the inventory holds at least 2 of item 133, 1 each of 128
                // and 129, 4 of 136 and 7 of 141.
                if (InventoryUtil.GetAmount(GameState.inventory, 133) >= 2 && InventoryUtil.GetAmount(GameState.inventory, 128) >= 1 && InventoryUtil.GetAmount(GameState.inventory, 129) >= 1 && InventoryUtil.GetAmount(GameState.inventory, 136) >= 4 && InventoryUtil.GetAmount(GameState.inventory, 141) >= 7)
                {
                    GameUtil.SendTransmission(0, GameState.text.GetText("story3"));
                    GameState.storyPoint++;
                }
            }

            if (GameState.storyPoint == 2)
            {
                bool foundMine = false;
                bool mineOnDeposit = false;
                Entity currentEntity = GameUtil.GetCurrentEntity();
                if (currentEntity != null)
                {
                    if (currentEntity.map != null)
                    {
                        // The map's rows split into two halves: ground in rows below halfHeight,
                        // and structures at the same x in rows from halfHeight upward. For
                        // example, height 40 puts a structure at (3, 25) over ground at (3, 5).
                        // With an odd height, the last row is not scanned.
                        int halfHeight = currentEntity.height/ 2;
                        for (int x = 0; x < currentEntity.width; x++)
                        {
                            for (int y = 0; y < halfHeight; y++)
                            {
                                // Tile 105 marks a mine. Any single mine on a deposit is enough to
                                // advance, even if other mines are off deposits.
                                if (currentEntity.map[x, y + halfHeight] == 105)
                                {
                                    foundMine = true;
                                    byte groundTile = currentEntity.map[x, y];
                                    // Deposits are ground tiles 2 to 10 and 12 to 14.
                                    if ((groundTile >= 2 && groundTile <= 10) || (groundTile >= 12 && groundTile <= 14))
                                    {
                                        mineOnDeposit = true;
                                    }
                                }
                            }
                        }
                    }
                    // With no current entity, or with a null map, stage 2 does nothing this call.
                    if (foundMine)
                    {
                        if (mineOnDeposit)
                        {
                            GameUtil.SendTransmission(0, GameState.text.GetText("story4"));
                            GameState.storyPoint++;
                        }
                        else
                        {
                            // A mine off a deposit sends story4N once, and no repeat is sent
                            // while it is still the last transmission.
                            if ((GameState.GetLastTransmission() == null) || !(GameState.GetLastTransmission().text.Equals(GameState.text.GetText("story4N"))))
                            {
                                GameUtil.SendTransmission(0, GameState.text.GetText("story4N"));
                            }
                        }
                    }
                }
            }

            if (GameState.storyPoint == 3)
            {
                // Stages 3, 5 and 6 only wait on flags, set elsewhere, for a powered mine,
                // refinery and yard.
                if (GameState.poweredMineFlag)
                {
                    GameUtil.SendTransmission(0, GameState.text.GetText("story5"));
                    GameState.storyPoint++;
                }
            }

            if (GameState.storyPoint == 4)
            {
                bool foundRefinery = false;
                Entity entity = GameUtil.GetCurrentEntity();
                if (entity != null && entity.map != null)
                {
                    int halfHeight = entity.height / 2;
                    for (int x = 0; x < entity.width; x++)
                    {
                        for (int y = 0; y < halfHeight; y++)
                        {
                            // The refinery is looked for in the lower half of the map, the
                            // structure layer, where the mine is found too.
                            if (entity.map[x, y + halfHeight] == 107)
                            {
                                foundRefinery = true;
                            }
                        }
                    }
                }
                if (foundRefinery)
                {
                    GameUtil.SendTransmission(0, GameState.text.GetText("story6"));
                    GameState.storyPoint++;
                }
            }

            if (GameState.storyPoint == 5)
            {
                if (GameState.poweredRefineryFlag)
                {
                    GameUtil.SendTransmission(0, GameState.text.GetText("story7"));
                    GameState.storyPoint++;
                }
            }

            if (GameState.storyPoint == 6)
            {
                if (GameState.poweredYardFlag)
                {
                    GameUtil.SendTransmission(0, GameState.text.GetText("story8"));
                    GameState.storyPoint++;
                }
            }
        }
    }
}
