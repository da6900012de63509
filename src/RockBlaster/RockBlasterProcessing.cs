/*
 * Advances the rock-shooting minigame by one frame from player input and the shared static state.
 * Ship input is handled whenever the captain's log is closed. Bullets, rocks, collisions and
 * spawning step only while the game is alive and at least 20 ms after the previous step. Bullets
 * and rocks sit in fixed ring buffers whose slots Fire and the spawn methods reuse in turn. A rock
 * touching the ship calls EndGame, and a later space press calls ResetGame.
 */
using System;

namespace Startron.RockBlaster
{
    class RockBlasterProcessing
    {
        /// <summary>
        /// Millisecond time of the last simulation step, so movement advances at most once per 20
        /// ms however often Process is called.
        /// </summary>
        static long lastMoveUpdate = 0;

        /// <summary>
        /// One generator shared by both spawn methods, created once.
        /// </summary>
        private static readonly Random random;

        static RockBlasterProcessing()
        {
            random = new Random();
        }

        /// <summary>
        /// Keys pressed together all apply, so up plus right moves diagonally and the direction set
        /// last, east here, becomes the aim.
        /// </summary>
        public static void Process(Input input)
        {
            // update ship
            if (!GameState.captainsLogOpen)
            {
                if (input.upKey)
                {
                    RockBlasterGameState.shipY -= 1;
                    RockBlasterGameState.shipDirection = Constant.NORTH;
                }
                if (input.downKey)
                {
                    RockBlasterGameState.shipY += 1;
                    RockBlasterGameState.shipDirection = Constant.SOUTH;
                }
                if (input.leftKey)
                {
                    RockBlasterGameState.shipX -= 1;
                    RockBlasterGameState.shipDirection = Constant.WEST;
                }
                if (input.rightKey)
                {
                    RockBlasterGameState.shipX += 1;
                    RockBlasterGameState.shipDirection = Constant.EAST;
                }

                // Fire runs after the arrow keys, so the shot heads the way just pressed.
                if (input.spaceKey)
                {
                    Fire();
                }

                // Wrap the ship: below 0 it moves to 79, past 79 to 0, and likewise for y with 39.
                if (RockBlasterGameState.shipX < 0)
                {
                    RockBlasterGameState.shipX = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
                }
                if (RockBlasterGameState.shipX > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH)
                {
                    RockBlasterGameState.shipX = 0;
                }
                if (RockBlasterGameState.shipY < 0)
                {
                    RockBlasterGameState.shipY = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
                }
                if (RockBlasterGameState.shipY > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT)
                {
                    RockBlasterGameState.shipY = 0;
                }
            }
            
            // The ship code above runs even after the game ends; everything below runs only while
            // alive.
            if (RockBlasterGameState.alive)
            {
                long now = ProgramUtil.GetMillis();
                // With lastMoveUpdate at 1000, a call at 1015 moves nothing; a call at 1020 runs a
                // step and moves the mark to 1020.
                if (now >= lastMoveUpdate + 20)
                {
                    // Each live bullet moves one cell per step in its fixed direction, wraps like
                    // the ship and loses one tick, vanishing when ticks reach 0.
                    foreach (Bullet bullet in RockBlasterGameState.bullets)
                    {
                        if (bullet != null && bullet.ticks > 0)
                        {
                            switch (bullet.dir)
                            {
                                case Constant.NORTH:
                                    bullet.y -= 1;
                                    break;
                                case Constant.SOUTH:
                                    bullet.y += 1;
                                    break;
                                case Constant.EAST:
                                    bullet.x += 1;
                                    break;
                                case Constant.WEST:
                                    bullet.x -= 1;
                                    break;
                            }

                            if (bullet.x < 0)
                            {
                                bullet.x = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
                            }
                            if (bullet.x > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH)
                            {
                                bullet.x = 0;
                            }
                            if (bullet.y < 0)
                            {
                                bullet.y = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
                            }
                            if (bullet.y > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT)
                            {
                                bullet.y = 0;
                            }

                            bullet.ticks--;
                        }
                    }

                    // Rocks drift by fractional velocity, so at 0.03 per step one cell takes about
                    // 33 steps, and they turn by their spin each step.
                    foreach (Rock rock in RockBlasterGameState.rocks)
                    {
                        if (rock != null && rock.health > 0)
                        {
                            rock.x += rock.vx;
                            rock.y += rock.vy;
                            rock.angle += rock.rotationalVelocity;
                            if (rock.x < 0)
                            {
                                rock.x = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
                            }
                            if (rock.x > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH)
                            {
                                rock.x = 0;
                            }
                            if (rock.y < 0)
                            {
                                rock.y = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
                            }
                            if (rock.y > RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT)
                            {
                                rock.y = 0;
                            }

                            // Health above 5 gives radius 6, otherwise 3, matching the renderer's
                            // choice.
                            int radius = rock.health > RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD ? RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_RADIUS : RockBlasterConstant.ROCK_BLASTER_SMALL_ROCK_RADIUS;

                            // Integer division shrinks the hit area: radius 6 gives diameter 4 and
                            // radius 3 gives 2. The ship test uses half of that, within 2 or 1
                            // cells of the centre, while bullets use the full diameter, within 4
                            // or 2.
                            int diameter = 2 * (radius / 3);
                            if (RockBlasterGameState.shipX >= rock.x - (diameter / 2) && RockBlasterGameState.shipX <= rock.x + (diameter / 2) && RockBlasterGameState.shipY >= rock.y - (diameter / 2) && RockBlasterGameState.shipY <= rock.y + (diameter / 2))
                            {
                                // The loop keeps going after this, so the rest of this step still
                                // moves and scores rocks.
                                EndGame();
                            }

                            // Each live bullet inside the box costs the rock one health and is
                            // spent by setting its ticks to 0; checking health stops further
                            // bullets once the rock is gone.
                            foreach (Bullet bullet in RockBlasterGameState.bullets)
                            {
                                if (bullet != null && bullet.ticks > 0 && rock.health > 0 && bullet.x >= rock.x - diameter && bullet.x <= rock.x + diameter && bullet.y >= rock.y - diameter && bullet.y <= rock.y + diameter)
                                {
                                    // Dropping from health 6 to 5 is the point where a big rock
                                    // becomes small; that hit spawns an extra small rock at its
                                    // position and scores the big-rock bonus.
                                    if (rock.health == RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD + 1)
                                    {
                                        SpawnRock((int)rock.x, (int)rock.y);
                                        RockBlasterGameState.points += RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_POINTS;
                                    }

                                    // Only the final hit scores small-rock points, so a rock
                                    // spawned with health 9 earns 100 at its 6-to-5 hit and 10 at
                                    // its last, 110 in all.
                                    if (rock.health == 1)
                                    {
                                        RockBlasterGameState.points += RockBlasterConstant.ROCK_BLASTER_SMALL_ROCK_POINTS;
                                    }

                                    rock.health -= 1;
                                    bullet.ticks = 0;
                                }
                            }
                        }
                    }

                    // Counts simulation steps only; the rock spawns on the 201st step, so at 20 ms
                    // per step about four seconds at the soonest.
                    RockBlasterGameState.rockTicks++;
                    if (RockBlasterGameState.rockTicks > RockBlasterConstant.ROCK_BLASTER_SPAWN_RATE)
                    {
                        SpawnRandomRock();
                        RockBlasterGameState.rockTicks = 0;
                    }
                    lastMoveUpdate = now;
                }

            }
            else if (input.spaceKey)
            {
                // Fire has already run for this press, but that bullet goes with the discarded
                // array.
                ResetGame();
            }
        }

        /// <summary>
        /// Puts a shot in the next slot of the 16-slot ring, reusing the Bullet object once the
        /// slot exists, so the 17th shot replaces the first even while it flies.
        /// </summary>
        private static void Fire()
        {
            if (RockBlasterGameState.bullets[RockBlasterGameState.lastBullet] == null)
            {
                RockBlasterGameState.bullets[RockBlasterGameState.lastBullet] = new Bullet(RockBlasterGameState.shipDirection, RockBlasterGameState.shipX, RockBlasterGameState.shipY);
            } else 
            {
                RockBlasterGameState.bullets[RockBlasterGameState.lastBullet].Initialise(RockBlasterGameState.shipDirection, RockBlasterGameState.shipX, RockBlasterGameState.shipY);
            }

            RockBlasterGameState.lastBullet++;

            if (RockBlasterGameState.lastBullet >= RockBlasterConstant.ROCK_BLASTER_BULLETS)
            {
                RockBlasterGameState.lastBullet = 0;
            }
        }

        private static void SpawnRandomRock()
        {
            int x, y;

            // Next excludes its upper bound, so each velocity is -0.06, -0.03, 0, 0.03 or 0.06 per
            // step.
            float vx = random.Next(-2, 3) * 0.03f;
            float vy = random.Next(-2, 3) * 0.03f;

            // Picks the top, right, bottom or left edge. Next(4) gives only 0 to 3, so default
            // never runs; sharing it with case 0 lets the compiler see x and y assigned on every
            // path.
            switch (random.Next(4))
            {
                default:
                case 0: 
                    // The position along an edge is 0 to 78 across or 0 to 38 down, as the upper
                    // bound is excluded.
                    x = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH);
                    y = 0;
                    break;
                case 1:
                    x = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH;
                    y = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT);
                    break;
                case 2:
                    x = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH);
                    y = RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT;
                    break;
                case 3:
                    x = 0;
                    y = random.Next(0, RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_HEIGHT);
                    break;
            }

            // Angle is 0 to 359, spin -1, 0 or 1, and health 2 to 9, so health 6 to 9 starts big.
            // The 64-slot ring overwrites its oldest slot even if that rock is alive.
            if (RockBlasterGameState.rocks[RockBlasterGameState.lastRock] == null)
            {
                RockBlasterGameState.rocks[RockBlasterGameState.lastRock] = new Rock(x, y, vx, vy, random.Next(0, 360), random.Next(-1, 2), random.Next(RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH, RockBlasterConstant.ROCK_BLASTER_MAXIMUM_HEALTH));
            } else
            {
                RockBlasterGameState.rocks[RockBlasterGameState.lastRock].Initialise(x, y, vx, vy, random.Next(0, 360), random.Next(-1, 2), random.Next(RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH, RockBlasterConstant.ROCK_BLASTER_MAXIMUM_HEALTH));
            }

            RockBlasterGameState.lastRock++;
            if (RockBlasterGameState.lastRock >= RockBlasterConstant.ROCK_BLASTER_ROCKS)
            {
                RockBlasterGameState.lastRock = 0;
            }
        }

        /// <summary>
        /// Places a fragment on the hit rock's cell with random drift and spin but health 2, so it
        /// is small and takes two hits. It shares the ring index with SpawnRandomRock.
        /// </summary>
        private static void SpawnRock(int x, int y)
        {
            float vx = random.Next(-2, 3) * 0.03f;
            float vy = random.Next(-2, 3) * 0.03f;
            
            if (RockBlasterGameState.rocks[RockBlasterGameState.lastRock] == null)
            {
                RockBlasterGameState.rocks[RockBlasterGameState.lastRock] = new Rock(x, y, vx, vy, random.Next(0, 360), random.Next(-1, 2), RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH);
            }
            else
            {
                RockBlasterGameState.rocks[RockBlasterGameState.lastRock].Initialise(x, y, vx, vy, random.Next(0, 360), random.Next(-1, 2), RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH);
            }

            RockBlasterGameState.lastRock++;
            if (RockBlasterGameState.lastRock >= RockBlasterConstant.ROCK_BLASTER_ROCKS)
            {
                RockBlasterGameState.lastRock = 0;
            }
        }

        /// <summary>
        /// The high score lives in GameState and survives resets; a tie leaves it unchanged.
        /// </summary>
        private static void EndGame()
        {
            if (RockBlasterGameState.points > GameState.rockBlasterHighScore)
            {
                GameState.rockBlasterHighScore = RockBlasterGameState.points;
            }
            RockBlasterGameState.alive = false;
        }

        /// <summary>
        /// Fresh arrays drop every bullet and rock. The ship's position and direction, the ring
        /// indexes and the spawn counter carry over from the previous run.
        /// </summary>
        private static void ResetGame()
        {
            RockBlasterGameState.bullets = new Bullet[RockBlasterConstant.ROCK_BLASTER_BULLETS];
            RockBlasterGameState.rocks = new Rock[RockBlasterConstant.ROCK_BLASTER_ROCKS];
            RockBlasterGameState.alive = true;
            RockBlasterGameState.points = 0;
        }
    }
}
