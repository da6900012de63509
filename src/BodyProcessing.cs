using System;

namespace Startron
{
    /// <summary>
    /// Runs once per frame while the ship is over a body: flying over its map, building,
    /// deconstructing, collecting, mining, docking and leaving, the power and supply networks, the
    /// ratings and the shared cosmos clock.
    /// </summary>
    static class BodyProcessing
    {
        // Plain ground, put back where a road or wire is taken down.
        private const byte PLAIN_GROUND = 11;
        // An empty cell of the structure layer.
        private const byte EMPTY = 15;
        private const byte SOLAR_PANEL = 110;
        private const byte COLONY = 121;

        private static long lastMineUpdate = 0;
        private static long lastCosmosUpdate = 0;
        private static long lastParticlesUpdate = 0;
        private static int lastBodyPosX = 0;
        private static int lastBodyPosY = 0;
        private static byte mineResource = 0;

        private static readonly Random random = new Random();

        /// <summary>
        /// The map is entity.width columns by entity.height / 2 rows of ground, with the structure
        /// layer that many rows further down. The ship sits over the centre of the map moved by
        /// bodyPosX and bodyPosY. Moons and planets (types 2 and 3) show half their width at a
        /// time, the half chosen by flipSide.
        /// </summary>
        public static void Process(Input input)
        {
            Entity entity = GameUtil.GetCurrentEntity();
            int width = entity.width;
            int height = entity.height / 2;
            bool halfWidth = entity.type == 2 || entity.type == 3;
            // The build controls, as BodyRendering shows them: types 1 to 4, not on the home
            // planet (system 0, entity 0).
            bool canBuild = entity.type >= 1 && entity.type <= 4 && (GameState.inSystem != 0 || GameState.inEntity != 0);

            if (GameState.perspective == 0 && !GameState.captainsLogOpen)
            {
                // While the build menu is open, up and down choose from it, wrapping round.
                if (GameState.buildMenuOpen && input.upKey)
                {
                    GameState.buildChoice = (byte)(GameState.buildChoice == 0 ? Constant.BUILD_MENU.Length - 1 : GameState.buildChoice - 1);
                }
                else if (GameState.buildMenuOpen && input.downKey)
                {
                    GameState.buildChoice = (byte)(GameState.buildChoice == Constant.BUILD_MENU.Length - 1 ? 0 : GameState.buildChoice + 1);
                }
                else if (input.upKey)
                {
                    GameState.bodyPosY--;
                    GameState.shipDirection = Constant.NORTH;
                }
                else if (input.downKey)
                {
                    GameState.bodyPosY++;
                    GameState.shipDirection = Constant.SOUTH;
                }
                else if (input.rightKey)
                {
                    GameState.bodyPosX++;
                    GameState.shipDirection = Constant.EAST;
                }
                else if (input.leftKey)
                {
                    GameState.bodyPosX--;
                    GameState.shipDirection = Constant.WEST;
                }
            }

            // A half-width body wraps sideways: leaving one half enters the other, so the column
            // under the ship, width / 2 + bodyPosX (plus width / 2 on the flip side), runs on
            // without a jump. This also brings the bodyPosX of 0 set on landing into range.
            // Particles move with the view so the trail stays behind the ship.
            if (halfWidth && GameState.bodyPosX >= 0)
            {
                ShiftView(-width / 2);
            }
            else if (halfWidth && GameState.bodyPosX < -width / 2)
            {
                ShiftView(width / 2);
            }
            else if (!halfWidth)
            {
                GameState.bodyPosX = Math.Clamp(GameState.bodyPosX, -width / 2, width - width / 2 - 1);
            }
            GameState.bodyPosY = Math.Clamp(GameState.bodyPosY, -height / 2, height - height / 2 - 1);

            int x = width / 2 + GameState.bodyPosX + (halfWidth && GameState.flipSide ? width / 2 : 0);
            int y = height / 2 + GameState.bodyPosY;
            GameState.levelGround = entity.map[x, y];
            GameState.levelAir = entity.map[x, y + height];

            if (GameState.perspective == 0 && !GameState.keyLock)
            {
                if (input.uKey && canBuild)
                {
                    GameState.buildMenuOpen = !GameState.buildMenuOpen;
                }
                else if ((input.enterKey || input.spaceKey) && GameState.buildMenuOpen)
                {
                    Build(entity, x, y, height);
                }
                else if (input.tKey && canBuild)
                {
                    // What stands on the structure layer comes down first, then what was built
                    // into the ground.
                    if (IsBuilt(GameState.levelAir))
                    {
                        entity.map[x, y + height] = EMPTY;
                        RestartSupply(entity, x, y);
                    }
                    else if (IsBuilt(GameState.levelGround))
                    {
                        entity.map[x, y] = PLAIN_GROUND;
                        RestartSupply(entity, x, y);
                    }
                }
                else if (input.lKey && (GameState.levelAir == 97 || (GameState.levelAir >= 128 && GameState.levelAir <= 144)))
                {
                    // An item lying on the structure layer is its own item id.
                    if (Receive(GameState.levelAir))
                    {
                        entity.map[x, y + height] = EMPTY;
                    }
                }
                else if (input.nKey && GameState.mineTick == 0 && TileUtil.TileIsMinable(GameState.levelGround))
                {
                    // A deposit tile t yields item t + 127 when the countdown ends.
                    GameState.mineTick = 8;
                    mineResource = (byte)(GameState.levelGround + 127);
                }
                else if (input.oKey && GameState.mineTick == 0)
                {
                    GameState.location = GameState.AT;
                    GameState.levelGround = 0;
                    entity.absentTime = GameState.cosmosClock;
                    GameState.buildMenuOpen = false;
                    foreach (Particle particle in GameState.particles)
                    {
                        if (particle != null)
                        {
                            particle.ticks = 0;
                        }
                    }
                }
                else if (input.kKey && GameState.levelGround == 104)
                {
                    GameState.perspective = GameState.STATION;
                    GameState.room = GameState.ROOM_PROMENADE;
                    GameState.currentMenu = null;
                    GameState.menuChoice = 0;
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                }
            }

            long millis = ProgramUtil.GetMillis();
            // Mining counts down every 200 ms, throwing sparks, and gives the material at 0.
            if (GameState.mineTick > 0 && millis >= lastMineUpdate + 200)
            {
                GameState.mineTick--;
                SystemProcessing.EmitParticle((byte)random.Next(8), GameState.bodyPosX, GameState.bodyPosY, random.Next(3, 8), 14);
                if (GameState.mineTick == 0)
                {
                    Receive(mineResource);
                }
                lastMineUpdate = millis;
            }

            // The cosmos clock runs as in the system view, so the story and damage go on here.
            if (millis >= lastCosmosUpdate + 50)
            {
                if (GameState.cosmosTick == 0)
                {
                    GameState.cosmosTick = 20;
                    GameUtil.CheckForDamage();
                    GameState.cosmosClock++;
                    GameState.galaxyAngle -= 0.1f;
                    if (GameState.galaxyAngle < 0)
                    {
                        GameState.galaxyAngle += 360;
                    }
                }
                GameState.cosmosTick--;
                lastCosmosUpdate = millis;
            }

            // Every 10 ms a moving ship leaves an engine particle, and the particles move and age.
            if (millis >= lastParticlesUpdate + 10)
            {
                if (GameState.bodyPosX != lastBodyPosX || GameState.bodyPosY != lastBodyPosY)
                {
                    SystemProcessing.EmitParticle(8, GameState.bodyPosX, GameState.bodyPosY, random.Next(50), GameState.engineColour);
                }
                lastBodyPosX = GameState.bodyPosX;
                lastBodyPosY = GameState.bodyPosY;

                foreach (Particle particle in GameState.particles)
                {
                    if (particle != null && particle.ticks > 0)
                    {
                        // Directions 0 to 3 are up, right, down and left, 4 to 7 the diagonals,
                        // and 8 stays in place.
                        if (particle.dir == 0 || particle.dir == 4 || particle.dir == 5)
                        {
                            particle.y--;
                        }
                        if (particle.dir == 2 || particle.dir == 6 || particle.dir == 7)
                        {
                            particle.y++;
                        }
                        if (particle.dir == 1 || particle.dir == 4 || particle.dir == 6)
                        {
                            particle.x++;
                        }
                        if (particle.dir == 3 || particle.dir == 5 || particle.dir == 7)
                        {
                            particle.x--;
                        }
                        particle.ticks--;
                    }
                }
                lastParticlesUpdate = millis;
            }

            Simulate(entity, height);
        }

        /// <summary>
        /// Builds the chosen tile under the ship, on a cell with ground and nothing built, when the
        /// inventory holds every resource (or building is unlimited), and takes the resources.
        /// Roads and wires are built into the ground layer; the buildings stand on the structure
        /// layer.
        /// </summary>
        private static void Build(Entity entity, int x, int y, int height)
        {
            BuildTemplate template = Constant.BUILD_MENU[GameState.buildChoice];
            if (GameState.levelGround == 0 || IsBuilt(GameState.levelGround) || (GameState.levelAir != 0 && GameState.levelAir != EMPTY))
            {
                return;
            }
            if (!GameState.buildUnlimited)
            {
                for (int i = 0; i < template.resources.GetLength(0); i++)
                {
                    if (InventoryUtil.GetAmount(GameState.inventory, template.resources[i, 0]) < template.resources[i, 1])
                    {
                        return;
                    }
                }
                for (int i = 0; i < template.resources.GetLength(0); i++)
                {
                    InventoryUtil.Take(GameState.inventory, template.resources[i, 0], template.resources[i, 1]);
                }
            }

            if (template.tile == 184 || template.tile == 196)
            {
                entity.map[x, y] = template.tile;
            }
            else
            {
                entity.map[x, y + height] = template.tile;
            }
            RestartSupply(entity, x, y);
        }

        /// <summary>
        /// Roads, wires and buildings, which can be taken down.
        /// </summary>
        private static bool IsBuilt(byte tile)
        {
            return TileUtil.ConnectsRoad(tile) || TileUtil.ConnectsWire(tile);
        }

        /// <summary>
        /// After a change to the roads the supply runs out from the colonies again.
        /// </summary>
        private static void RestartSupply(Entity entity, int x, int y)
        {
            TileUtil.ClearSupply(entity, x, y);
            GameState.supplyTicks = 8;
        }

        /// <summary>
        /// Gives one of an item, stacking the message while the same item keeps coming ("+3 ...").
        /// False when the inventory has no room.
        /// </summary>
        private static bool Receive(byte resource)
        {
            if (!InventoryUtil.Give(GameState.inventory, resource))
            {
                return false;
            }
            GameState.messageQuantity = GameState.lastMessageResource == resource ? (short)(GameState.messageQuantity + 1) : (short)1;
            GameState.lastMessageResource = resource;
            GameUtil.SetMessage("+" + GameState.messageQuantity + " " + GameState.text.GetResourceName(resource));
            return true;
        }

        /// <summary>
        /// One step of the networks, then the flags and ratings. A wire's power is one less than
        /// the strongest neighbour's (a solar panel counts 8, a wire 197 to 203 counts 1 to 7), so
        /// a panel powers 7 wires in a row, and a cut-off wire loses its power within 7 steps.
        /// Roads carry supply from colonies (121) the same way (185 to 191), but only while
        /// supplyTicks lasts. A building is powered or supplied when a neighbour is.
        /// </summary>
        private static void Simulate(Entity entity, int height)
        {
            byte[,] map = entity.map;
            int production = 0;
            int science = 0;
            int tourism = 0;
            for (int x = 0; x < entity.width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    byte ground = map[x, y];
                    if (ground >= 196 && ground <= 203)
                    {
                        map[x, y] = (byte)(196 + Math.Max(Strongest(map, x, y, height, true) - 1, 0));
                    }
                    else if (ground >= 184 && ground <= 191 && GameState.supplyTicks > 0)
                    {
                        map[x, y] = (byte)(184 + Math.Max(Strongest(map, x, y, height, false) - 1, 0));
                    }

                    // Powered mines, refineries and yards produce; staffed from a road they also
                    // add science. Each colony draws tourists.
                    byte building = map[x, y + height];
                    if (building == 105 || building == 107 || building == 108)
                    {
                        if (Strongest(map, x, y, height, true) > 0)
                        {
                            production += 10;
                            GameState.poweredMineFlag |= building == 105;
                            GameState.poweredRefineryFlag |= building == 107;
                            GameState.poweredYardFlag |= building == 108;
                        }
                        if (Strongest(map, x, y, height, false) > 0)
                        {
                            science += 10;
                        }
                    }
                    else if (building == COLONY)
                    {
                        tourism += 10;
                    }
                }
            }
            if (GameState.supplyTicks > 0)
            {
                GameState.supplyTicks--;
            }
            entity.ratingProduction = (short)Math.Min(production, 250);
            entity.ratingScience = (short)Math.Min(science, 250);
            entity.ratingTourism = (short)Math.Min(tourism, 250);
        }

        /// <summary>
        /// The strongest power (or supply) among the four neighbours of a ground cell, on both
        /// layers.
        /// </summary>
        private static int Strongest(byte[,] map, int x, int y, int height, bool power)
        {
            int strongest = 0;
            for (int i = 0; i < 4; i++)
            {
                int nx = x + (i == 1 ? 1 : i == 3 ? -1 : 0);
                int ny = y + (i == 0 ? -1 : i == 2 ? 1 : 0);
                if (nx >= 0 && nx < map.GetLength(0) && ny >= 0 && ny < height)
                {
                    strongest = Math.Max(strongest, Math.Max(Level(map[nx, ny], power), Level(map[nx, ny + height], power)));
                }
            }
            return strongest;
        }

        private static int Level(byte tile, bool power)
        {
            if (power)
            {
                return tile == SOLAR_PANEL ? 8 : tile >= 197 && tile <= 203 ? tile - 196 : 0;
            }
            return tile == COLONY ? 8 : tile >= 185 && tile <= 191 ? tile - 184 : 0;
        }

        /// <summary>
        /// Moves the view by half the body's width onto the other half, with the particles.
        /// </summary>
        private static void ShiftView(int offset)
        {
            GameState.bodyPosX += offset;
            GameState.flipSide = !GameState.flipSide;
            lastBodyPosX += offset;
            foreach (Particle particle in GameState.particles)
            {
                if (particle != null)
                {
                    particle.x += offset;
                }
            }
        }
    }
}
