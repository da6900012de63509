/*
 * Draws the minigame each frame from the shared state: an arcade backdrop, a framed play area
 * centred on screen, title and score labels around the frame, then either the ship, bullets and
 * rocks or a game-over message.
 */
namespace Startron.RockBlaster
{
    class RockBlasterRendering
    {
        public static void Draw()
        {
            // draw background
            ImageDrawUtil.DrawScene(Resource.arcadeScene);

            // draw border outside screen
            GeneralDrawUtil.DrawBox(15, GameState.midScreenX - 41, GameState.midScreenY - 21, GameState.midScreenX + 41, GameState.midScreenY + 21);

            // draw mini game interface
            GeneralDrawUtil.DrawBox(0, GameState.midScreenX - 40, GameState.midScreenY - 20, GameState.midScreenX + 40, GameState.midScreenY + 20);

            // draw title & labels
            GeneralDrawUtil.DrawText(GameState.text.GetText("rockBlaster"), GameState.midScreenX - 40, GameState.midScreenY - 22);
            // The score sits above the frame and the high score below it, both right-aligned to
            // the play area's right edge.
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("score") + RockBlasterGameState.points.ToString(), GameState.midScreenX + 40, GameState.midScreenY - 22);
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("highScore") + GameState.rockBlasterHighScore.ToString(), GameState.midScreenX + 40, GameState.midScreenY + 21);
            GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 40, GameState.midScreenY + 21, 'l');

            // Game coordinates are added to this corner, so x from 0 to 79 lands on midScreenX -
            // 40 to midScreenX + 39.
            int screenStartX = GameState.midScreenX - 40;
            int screenStartY = GameState.midScreenY - 20;

            // alive is false until the first space press, so the game-over text also shows before
            // any run.
            if (RockBlasterGameState.alive)
            {
                // draw ship
                GeneralDrawUtil.DrawCharacter(15, GeneralDrawUtil.GetArrow4(RockBlasterGameState.shipDirection), screenStartX + RockBlasterGameState.shipX, screenStartY + RockBlasterGameState.shipY);

                // draw bullets
                foreach (Bullet bullet in RockBlasterGameState.bullets)
                {
                    // Spent bullets with 0 ticks are skipped, which hides a bullet that hit a rock
                    // this step.
                    if (bullet != null && bullet.ticks > 0)
                    {
                        GeneralDrawUtil.DrawCharacter(15, '∙', screenStartX + bullet.x, screenStartY + bullet.y);
                    }
                }

                // draw asteroids
                foreach (Rock rock in RockBlasterGameState.rocks)
                {
                    if (rock != null && rock.health > 0)
                    {
                        // Rock coordinates are truncated to whole cells. The last four arguments
                        // are the frame's top, bottom, left and right edges.
                        int radius = rock.health > RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD ? RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_RADIUS : RockBlasterConstant.ROCK_BLASTER_SMALL_ROCK_RADIUS;
                        MiniGameDrawUtil.DrawRock(15, 0, screenStartX + (int)rock.x, screenStartY + (int)rock.y, radius, '█', rock.angle,
                    GameState.midScreenY - 20, GameState.midScreenY + 20, GameState.midScreenX - 40, GameState.midScreenX + 40);
                    }
                }
            }
            else
            {
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("gameOver"), GameState.midScreenX, GameState.midScreenY - 4);
                // A run that scored nothing shows no score line.
                if (RockBlasterGameState.points > 0)
                {
                    GeneralDrawUtil.DrawCentreText(GameState.text.GetText("score") + RockBlasterGameState.points.ToString(), GameState.midScreenX, GameState.midScreenY - 2);
                }
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("pressSpace"), GameState.midScreenX, GameState.midScreenY + 6);
            }
        }
    }
}
