using System;

namespace Startron
{
    class CosmosProcessing
    {
        private const double DEGREES_TO_RADIANS = Math.PI / 180;

        /// <summary>
        /// Number of 200 ms movement updates still to skip. It is set to 3 while damage 1 is
        /// present, so the ship steps only on every fourth update, which is 800 ms per unit.
        /// </summary>
        private static int moveTicks = 0;
        /// <summary>
        /// Timestamps from ProgramUtil.GetMillis of each timed block's last run; a block runs once
        /// at least its interval has passed since then.
        /// </summary>
        private static long lastMovementUpdate = 0;
        private static long lastCosmosUpdate = 0;

        private static readonly Random random;

        static CosmosProcessing ()
        {
            random = new Random();
        }

        public static void Process (Input input)
        {
            System sys = GameUtil.GetCurrentSystem();
            // Travel is allowed only after arrival (systemAvailable) and while the log is closed.
            // A link of -1 means there is no neighbour that way, and the else-if chain lets only
            // one direction key act per frame, Up first.
            if ((GameState.perspective == 0) && !GameState.captainsLogOpen)
            {
                if (input.upKey && GameState.systemAvailable)
                {
                    if (sys.n > -1)
                    {
                        GameState.inSystem = sys.n;
                        GameState.systemAvailable = false;
                    }
                }
                else if (input.downKey && GameState.systemAvailable)
                {
                    if (sys.s > -1)
                    {
                        GameState.inSystem = sys.s;
                        GameState.systemAvailable = false;
                    }
                }
                else if (input.leftKey && GameState.systemAvailable)
                {
                    if (sys.w > -1)
                    {
                        GameState.inSystem = sys.w;
                        GameState.systemAvailable = false;
                    }
                }
                else if (input.rightKey && GameState.systemAvailable && (sys.e > -1))
                {
                    GameState.inSystem = sys.e;
                    GameState.systemAvailable = false;
                }
            }

            // Re-read because a direction key above may have changed inSystem, so the rest of this
            // call, including the movement target, uses the newly picked system.
            sys = GameUtil.GetCurrentSystem();
            if ((GameState.perspective == 0) && !GameState.keyLock)
            {
                if (input.iKey && GameState.systemAvailable)
                {
                    SpaceDrawUtil.ClearCircleBuffer();
                    GameState.targetEntity = -1;
                    GameState.inEntity = -1;
                    GameState.location = GameState.AT;
                    GameState.centreScale = 1;
                    GameState.wormHoleTargetSystem = -1;

                    // The ship enters at one of eight points on a radius-32 circle, 45 degrees
                    // apart. For a = 90, X is (int)(1 * 32) = 32 and Y is (int)(about 0 * 32) = 0;
                    // for a = 45, both are (int)22.6 = 22.
                    int a = random.Next(8) * 45;
                    GameState.systemPosX = (int)(Math.Sin(a * DEGREES_TO_RADIANS) * 32);
                    GameState.systemPosY = (int)(Math.Cos(a * DEGREES_TO_RADIANS) * 32);
                    // Welcome transmissions and the visited count happen only on the first entry
                    // to a system, and the headline fires on exactly the 64th distinct system
                    // entered.
                    if (!sys.visited)
                    {
                        if (GameState.inSystem == GameState.lintorianSystem)
                        {
                            GameUtil.SendTransmission(12, GameState.inSystem, GameState.text.GetText("lintorianWelcome"));
                        }
                        if (GameState.inSystem == GameState.beeboopSystem)
                        {
                            GameUtil.SendTransmission(5, GameState.inSystem, GameState.text.GetText("beeboopWelcome"));
                        }
                        GameState.visitedSystems++;
                        if (GameState.visitedSystems == 64)
                        {
                            GameState.headline = GameState.text.GetText("eventGrogReveal");
                        }
                    }
                    sys.visited = true;
                }
                else if (input.fKey && GameState.systemAvailable)
                {
                    // Cycles the system's flag through 0 to 7, with 7 wrapping back to 0.
                    sys.flag = (byte)(sys.flag + 1);
                    if (sys.flag > 7)
                    {
                        sys.flag = 0;
                    }
                }
            }

            long millis = ProgramUtil.GetMillis();
            if (millis >= lastMovementUpdate + 200)
            {
                if (GameState.systems.Length > 0)
                {
                    if (moveTicks <= 0)
                    {
                        // Steps one unit along the axis with the larger gap, so paths are
                        // axis-aligned and shipDirection follows the step. A tie goes to Y: gaps
                        // of 3 and 3 move vertically first.
                        int dx = Math.Abs(GameState.cosmosPosX - sys.x);
                        int dy = Math.Abs(GameState.cosmosPosY - sys.y);

                        if (dx > dy)
                        {
                            if (GameState.cosmosPosX < sys.x)
                            {
                                GameState.cosmosPosX++;
                                GameState.shipDirection = Constant.EAST;
                            }
                            else if (GameState.cosmosPosX > sys.x)
                            {
                                GameState.cosmosPosX--;
                                GameState.shipDirection = Constant.WEST;
                            }
                        }
                        else
                        {
                            if (GameState.cosmosPosY < sys.y)
                            {
                                GameState.cosmosPosY++;
                                GameState.shipDirection = Constant.SOUTH;
                            }
                            else if (GameState.cosmosPosY > sys.y)
                            {
                                GameState.cosmosPosY--;
                                GameState.shipDirection = Constant.NORTH;
                            }
                        }

                        if (AttributeUtil.Contains(GameState.damages, 1))
                        {
                            moveTicks = 3;
                        }
                    }
                    else
                    {
                        moveTicks--;
                    }
                    // Recomputed on every update, so arriving sets it and it stays true while the
                    // ship is parked; with no systems at all it is forced false.
                    GameState.systemAvailable = ((GameState.cosmosPosX == sys.x) && (GameState.cosmosPosY == sys.y));
                }
                else
                {
                    GameState.systemAvailable = false;
                }
                lastMovementUpdate = millis;
            }

            if (millis >= lastCosmosUpdate + 50)
            {
                // cosmosTick counts down once per 50 ms. At 0 it reloads to 20 and is decremented
                // at once to 19, so the damage check and the cosmosClock step run every 20
                // updates, about once a second. galaxyAngle then turns back 0.1 degree and is
                // wrapped into 0 to 360.
                if (GameState.cosmosTick == 0)
                {
                    GameState.cosmosTick = 20;
                    GameUtil.CheckForDamage();
                    GameState.cosmosClock++;
                    GameState.galaxyAngle -= 0.1f;
                    if (GameState.galaxyAngle > 360)
                    {
                        GameState.galaxyAngle -= 360;
                    }
                    if (GameState.galaxyAngle < 0)
                    {
                        GameState.galaxyAngle += 360;
                    }
                }
                GameState.cosmosTick--;

                lastCosmosUpdate = millis;
            }
        }
    }
}
