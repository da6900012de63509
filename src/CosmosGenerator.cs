/*
 * Creates a new game. Generate first fills the systems through GenerateSystems, then resets the
 * position, clock, story and ship fields in GameState, and only then saves the result under the
 * current cosmos name. GenerateSystems places systems one grid cell at a time with AddSystem,
 * links each one to the system it grew from, gives dead ends their special types and then asks
 * GenerateEntities for each system's bodies. GenerateEntities puts the bodies on orbits and hands
 * each one to GenerateMap, which sizes the two-layer map and fills it from interpolated noise,
 * deposit clusters and habitats, or with a station hull through FillStation and InHull. One Random
 * made in Generate is passed down through every step.
 */
using System;
using System.Collections.Generic;

namespace Startron
{
    /// <summary>
    /// Builds a new game in GameState and writes it as the saved cosmos. The systems grow as a tree
    /// over a 10 by 10 grid from system 0, so every link is mutual, points in its compass direction
    /// and never closes a loop (the galaxy map draws the links recursively).
    /// </summary>
    static class CosmosGenerator
    {
        /// <summary>
        /// 80 of the 100 grid cells get a system. The grid stays connected, so while fewer than 100
        /// cells are taken, some taken cell still has a free neighbour and the growth loop can go
        /// on.
        /// </summary>
        private const int SYSTEM_COUNT = 80;
        private const int GRID = 10;
        // Galaxy units between grid cells; cells run from -27 to 27 before a jitter of 1.
        private const int STEP = 6;

        /// <summary>
        /// NewName joins 2 or 3 of these syllables; NUMERALS covers the at most 8 bodies a system
        /// can get.
        /// </summary>
        private static readonly string[] SYLLABLES = { "ka", "lo", "mi", "ra", "ve", "zu", "tor", "an", "el", "quo", "bri", "sa", "den", "ix", "ul", "pha", "ny", "gar", "os", "thi", "mor", "xa", "cel", "run" };
        private static readonly string[] NUMERALS = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX" };
        // Entity types drawn for ordinary systems; rocks, moons and planets come up most often.
        private static readonly short[] ENTITY_TYPES = { 1, 1, 2, 2, 3, 3, 4, 5, 5, 6, 7, 8, 9 };
        // Deposit tiles; 11, the one unminable terrain, is the plain ground they sit in.
        private static readonly byte[] DEPOSITS = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 13, 14 };

        public static void Generate()
        {
            var random = new Random();
            GenerateSystems(random);

            // This must come after GenerateSystems, because the start position is read from
            // systems[0]. The value -1 stands for no body, no previous system and no wormhole
            // target, as it does for the links.
            GameState.inSystem = 0;
            GameState.cosmosPosX = GameState.systems[0].x;
            GameState.cosmosPosY = GameState.systems[0].y;
            GameState.location = 0;
            GameState.inEntity = GameState.targetEntity = -1;
            GameState.lastSystem = GameState.lastEntity = -1;
            GameState.wormHoleTargetSystem = -1;
            GameState.centreScale = 1;
            GameState.systemPosX = GameState.systemPosY = 0;
            GameState.bodyPosX = GameState.bodyPosY = 0;
            GameState.flipSide = false;
            GameState.shipDirection = Constant.NORTH;
            GameState.cosmosClock = 0;
            GameState.cosmosTick = 0;
            GameState.galaxyAngle = 0;

            GameState.storyPoint = 0;
            GameState.visitedSystems = 0;
            GameState.headline = "";
            GameState.poweredMineFlag = GameState.poweredRefineryFlag = GameState.poweredYardFlag = false;
            GameState.supplyTicks = 0;

            // New byte arrays are all zero, so addons, damages and collectibles start as empty
            // AttributeUtil sets.
            GameState.chits = 100;
            GameState.inventory = new short[32, 2];
            GameState.addons = new byte[4];
            GameState.damages = new byte[4];
            GameState.collectibles = new byte[16];
            GameState.engineColour = 14;
            GameState.shields = false;
            // Each crew row holds two random values, 0 to 3 and 0 to 7.
            GameState.crew = new byte[12, 2];
            for (int i = 0; i < 12; i++)
            {
                GameState.crew[i, 0] = (byte)random.Next(4);
                GameState.crew[i, 1] = (byte)random.Next(8);
            }

            GameState.transmissions = new List<Transmission>();
            GameState.viewingTransmission = 0;
            GameState.captainsLog = new string[16];
            for (int i = 0; i < 16; i++)
            {
                GameState.captainsLog[i] = "";
            }
            GameState.captainsLogLine = 0;

            WriteUtil.SaveCosmos(GameState.cosmosName);
        }

        /// <summary>
        /// Grows the tree: a random system gets a new neighbour in a random free compass direction
        /// (n is up, so a smaller y). Dead ends then take the wormholes and the pirate hideouts.
        /// </summary>
        private static void GenerateSystems(Random random)
        {
            // cellX and cellY keep each system's grid cell by index, and grid maps a cell back to
            // its index, with -1 for a free cell.
            var systems = new List<System>();
            var cellX = new List<int>();
            var cellY = new List<int>();
            var grid = new int[GRID, GRID];
            var names = new HashSet<string>();
            for (int x = 0; x < GRID; x++)
            {
                for (int y = 0; y < GRID; y++)
                {
                    grid[x, y] = -1;
                }
            }

            // The root takes the middle cell (5, 5). AddSystem places it at galaxy position (3, 3)
            // without jitter.
            AddSystem(systems, cellX, cellY, grid, names, random, GRID / 2, GRID / 2);
            while (systems.Count < SYSTEM_COUNT)
            {
                // A try picks any existing system and a direction. Tries that leave the grid or
                // hit a taken cell are skipped, and the loop tries again.
                int from = random.Next(systems.Count);
                int dir = random.Next(4);
                int x = cellX[from] + (dir == Constant.EAST ? 1 : dir == Constant.WEST ? -1 : 0);
                int y = cellY[from] + (dir == Constant.NORTH ? -1 : dir == Constant.SOUTH ? 1 : 0);
                if (x < 0 || y < 0 || x >= GRID || y >= GRID || grid[x, y] > -1)
                {
                    continue;
                }

                // The new system gets only this one link, to a system that already exists, so the
                // links form a tree. Both ends are set: north from one side is south from the
                // other.
                int to = AddSystem(systems, cellX, cellY, grid, names, random, x, y);
                switch (dir)
                {
                    case Constant.NORTH:
                        systems[from].n = to;
                        systems[to].s = from;
                        break;
                    case Constant.EAST:
                        systems[from].e = to;
                        systems[to].w = from;
                        break;
                    case Constant.SOUTH:
                        systems[from].s = to;
                        systems[to].n = from;
                        break;
                    default:
                        systems[from].w = to;
                        systems[to].e = from;
                        break;
                }
            }

            var deadEnds = new List<int>();
            // Starting at 1 keeps system 0 out of the dead ends and out of the random types.
            for (int i = 1; i < systems.Count; i++)
            {
                System sys = systems[i];
                // Next(1, 9) gives types 1 to 8.
                sys.type = (byte)random.Next(1, 9);
                if ((sys.n > -1 ? 1 : 0) + (sys.s > -1 ? 1 : 0) + (sys.e > -1 ? 1 : 0) + (sys.w > -1 ? 1 : 0) == 1)
                {
                    // Inserting at a random position shuffles the list, so the first five entries
                    // are random dead ends. A tree of 80 systems has at least two dead ends, but
                    // it can have fewer than five.
                    deadEnds.Insert(random.Next(deadEnds.Count + 1), i);
                }
            }
            systems[0].type = SystemState.YELLOW;
            // Two wormholes and three pirate hideouts, each at a dead end.
            for (int i = 0; i < deadEnds.Count && i < 5; i++)
            {
                systems[deadEnds[i]].type = i < 2 ? SystemState.WORM_HOLE : SystemType.ASTEROID_FIELD;
            }

            // Both indices fall in 1 to 79, so neither is system 0, and the loop keeps them apart.
            GameState.lintorianSystem = 1 + random.Next(systems.Count - 1);
            do
            {
                GameState.beeboopSystem = 1 + random.Next(systems.Count - 1);
            }
            while (GameState.beeboopSystem == GameState.lintorianSystem);

            for (int i = 0; i < systems.Count; i++)
            {
                systems[i].entities = GenerateEntities(systems[i], i, random);
            }

            GameState.systems = systems.ToArray();
            GameState.systemCount = GameState.systems.Length;
        }

        private static int AddSystem(List<System> systems, List<int> cellX, List<int> cellY, int[,] grid, HashSet<string> names, Random random, int x, int y)
        {
            string name;
            do
            {
                name = NewName(random);
            }
            while (!names.Add(name));

            // The index is the system's position in the list, and the same number is used in the
            // links and the grid. For example, cell 0 gives -27 and cell 9 gives 27; other systems
            // then move by -1, 0 or 1 on each axis.
            int index = systems.Count;
            bool root = index == 0;
            systems.Add(new System
            {
                name = name,
                x = x * STEP - 27 + (root ? 0 : random.Next(-1, 2)),
                y = y * STEP - 27 + (root ? 0 : random.Next(-1, 2)),
                n = -1,
                s = -1,
                e = -1,
                w = -1
            });
            cellX.Add(x);
            cellY.Add(y);
            grid[x, y] = index;
            return index;
        }

        /// <summary>
        /// System 0 is fixed so the story works: a home planet, the station the first message comes
        /// from at index 1, a moon holding every deposit, rocks and a gas giant. Wormholes and
        /// hideouts always get a station; pirate ships never start in system 0.
        /// </summary>
        private static Entity[] GenerateEntities(System sys, int systemIndex, Random random)
        {
            short[] types;
            if (systemIndex == 0)
            {
                // Index 2 is the moon, which GenerateMap fills with every deposit, and index 1 is
                // the station.
                types = new short[] { 3, 7, 2, 1, 4 };
            }
            else
            {
                // Ordinary systems get 3 to 8 bodies, drawn from the weighted type list.
                types = new short[3 + random.Next(6)];
                for (int i = 0; i < types.Length; i++)
                {
                    types[i] = ENTITY_TYPES[random.Next(ENTITY_TYPES.Length)];
                }
                if (sys.type == SystemState.WORM_HOLE || sys.type == SystemType.ASTEROID_FIELD)
                {
                    // One random slot is overwritten with a station, whatever was drawn there.
                    types[random.Next(types.Length)] = 7;
                }
            }

            var entities = new Entity[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                var ent = new Entity
                {
                    type = types[i],
                    angle = random.Next(360),
                    distance = 25 + i * 15 + random.Next(8)
                };
                // Bodies of type 4 or lower are named after the system with a numeral for their
                // slot, stations get a dash and their slot number from 1, and the rest get a fresh
                // name. Fresh names here are not checked against the system names.
                ent.name = ent.type <= 4 ? sys.name + " " + NUMERALS[i] : ent.type == 7 ? sys.name + "-" + (i + 1) : NewName(random);
                if (ent.type == 3)
                {
                    ent.subType = (byte)random.Next(5);
                }

                if (ent.type == 6)
                {
                    // A pirate ship starts anywhere, idle; the system view roams it from here.
                    ent.x = ent.distance = random.Next(-100, 101);
                    ent.y = ent.angle = random.Next(-50, 51);
                }
                else
                {
                    // The orbit is squashed to half height, and angle 0 points up. For example,
                    // angle 0 with distance 30 gives (0, -15), and angle 90 with distance 40 gives
                    // (40, 0).
                    ent.x = (int)(Math.Sin(ent.angle * Math.PI / 180) * ent.distance);
                    ent.y = (int)(-Math.Cos(ent.angle * Math.PI / 180) * 0.5 * ent.distance);
                }

                // Only slot 2 of system 0 gets every deposit.
                GenerateMap(ent, random, systemIndex == 0 && i == 2);
                entities[i] = ent;
            }
            return entities;
        }

        /// <summary>
        /// Map sizes follow BodyRendering: the ground layer is width by height / 2 and the structure
        /// layer sits height / 2 rows below it, filled with 15 (empty).
        /// </summary>
        private static void GenerateMap(Entity ent, Random random, bool everyDeposit)
        {
            // Types 5, 6, 8 and 9 return here and get no map.
            switch (ent.type)
            {
                case 1:
                    ent.width = 64;
                    ent.height = 64;
                    break;
                case 2:
                    ent.width = 128;
                    ent.height = 64;
                    break;
                case 3:
                    ent.width = 256;
                    ent.height = 128;
                    break;
                case 4:
                    ent.width = 128;
                    ent.height = 128;
                    break;
                case 7:
                    ent.width = 32;
                    ent.height = 32;
                    break;
                default:
                    return;
            }

            int w = ent.width;
            int h = ent.height / 2;
            // The ground rows 0 to h - 1 start as 0 (no ground); the loop below fills the
            // structure rows h and beyond.
            ent.map = new byte[w, ent.height];
            for (int x = 0; x < w; x++)
            {
                for (int y = h; y < ent.height; y++)
                {
                    ent.map[x, y] = 15;
                }
            }

            if (ent.type == 7)
            {
                FillStation(ent.map, w, h);
                return;
            }

            // Coarse random heights, wrapped left to right, shape the rocks and the planet's seas.
            var coarse = new double[8, 5];
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    coarse[x, y] = random.NextDouble();
                }
            }

            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    // fx runs from 0 to below 8 and fy from 0 to below 4, so cy + 1 is at most 4,
                    // within the 5 coarse rows. Column cx + 1 wraps with % 8, so the right edge
                    // blends into the left. For example, at x = w / 16, fx is 0.5, and the height
                    // lies halfway between coarse columns 0 and 1.
                    double fx = x * 8.0 / w;
                    double fy = y * 4.0 / h;
                    int cx = (int)fx;
                    int cy = (int)fy;
                    double tx = fx - cx;
                    double ty = fy - cy;
                    double noise = (coarse[cx, cy] * (1 - tx) + coarse[(cx + 1) % 8, cy] * tx) * (1 - ty) + (coarse[cx, cy + 1] * (1 - tx) + coarse[(cx + 1) % 8, cy + 1] * tx) * ty;
                    byte tile = 11;
                    if (ent.type == 1)
                    {
                        double dx = (x - w / 2 + 0.5) / (w / 2);
                        double dy = (y - h / 2 + 0.5) / (h / 2);
                        // A rock is an irregular blob. A cell is ground when its squared distance
                        // from the centre, measured in half-widths, is below a threshold from 0.45
                        // to 0.95 set by the noise; outside the blob it is 0.
                        tile = dx * dx + dy * dy < 0.45 + noise * 0.5 ? (byte)11 : (byte)0;
                    }
                    else if (ent.type == 3 && noise < 0.4)
                    {
                        // Low noise on a planet becomes tile 1; the habitat step below avoids that
                        // tile.
                        tile = 1;
                    }
                    else if (ent.type == 4)
                    {
                        // A gas giant has no ground tiles. Moons keep plain ground everywhere.
                        tile = 0;
                    }
                    ent.map[x, y] = tile;
                }
            }

            // Otherwise one cluster per 256 ground cells: a rock gets 8, a moon 16, a gas giant 32
            // and a planet 64 clusters.
            int clusters = everyDeposit ? DEPOSITS.Length : w * h / 256;
            for (int c = 0; c < clusters; c++)
            {
                byte tile = everyDeposit ? DEPOSITS[c] : DEPOSITS[random.Next(DEPOSITS.Length)];
                // Gas giants have no ground, only deposits floating near the middle; elsewhere a
                // cluster starts on plain ground.
                int x = w / 4 + random.Next(w / 2);
                int y = h / 4 + random.Next(h / 2);
                // After 50 failed tries the cluster starts wherever the last try landed, even if
                // that cell is not plain ground.
                for (int tries = 0; ent.type != 4 && ent.map[x, y] != 11 && tries < 50; tries++)
                {
                    x = random.Next(w);
                    y = random.Next(h);
                }
                // A random walk of 12 steps, clamped to the map, sometimes stays in place. Only
                // plain ground is overwritten (any cell on a gas giant), so a cluster has at most
                // 12 tiles.
                for (int step = 0; step < 12; step++)
                {
                    if (ent.type == 4 || ent.map[x, y] == 11)
                    {
                        ent.map[x, y] = tile;
                    }
                    x = Math.Clamp(x + random.Next(-1, 2), 0, w - 1);
                    y = Math.Clamp(y + random.Next(-1, 2), 0, h - 1);
                }
            }

            // Empty habitats (103) for colonists on the planets' land.
            if (ent.type == 3)
            {
                // 6 random tries on a planet. Cells can repeat, so it gets at most 6 habitats.
                for (int c = 0; c < 6; c++)
                {
                    int x = random.Next(w);
                    int y = random.Next(h);
                    // Tile 1 is skipped, but a deposit cell can still get a habitat above it.
                    if (ent.map[x, y] != 1)
                    {
                        ent.map[x, y + h] = 103;
                    }
                }
            }
        }

        /// <summary>
        /// A hull of plates with rounded ends, a row of windows, and docks (104) left and right of
        /// the centre, where the ship arrives.
        /// </summary>
        private static void FillStation(byte[,] map, int w, int h)
        {
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    if (InHull(x, y, w, h))
                    {
                        bool edge = !InHull(x - 1, y, w, h) || !InHull(x + 1, y, w, h) || !InHull(x, y - 1, w, h) || !InHull(x, y + 1, w, h);
                        // Hull cells that touch a non-hull neighbour become 45, every third cell
                        // of the middle row becomes 32, and the rest become 33. Cells outside the
                        // hull stay 0.
                        map[x, y] = edge ? (byte)45 : y == h / 2 && x % 3 == 0 ? (byte)32 : (byte)33;
                    }
                }
            }
            // For a 32-wide station these are cells (8, 8) and (23, 8). They overwrite hull tiles
            // in the middle row.
            map[w / 4, h / 2] = 104;
            map[w - 1 - w / 4, h / 2] = 104;
        }

        private static bool InHull(int x, int y, int w, int h)
        {
            // The rectangle keeps 2 columns and 3 rows clear at the map edges. It then cuts the
            // cells where both coordinates lie in the outer 4, rounding the corners. For w 32 and
            // h 16, x runs from 2 to 29 and y from 3 to 12, and (2, 3) falls outside.
            return x >= 2 && x < w - 2 && y >= 3 && y < h - 3 && !((x < 4 || x >= w - 4) && (y < 4 || y >= h - 4));
        }

        private static string NewName(Random random)
        {
            string name = "";
            // Two or three syllables, with the first letter capitalised: "ka" and "tor" give
            // "Kator".
            int count = 2 + random.Next(2);
            for (int i = 0; i < count; i++)
            {
                name += SYLLABLES[random.Next(SYLLABLES.Length)];
            }
            return char.ToUpper(name[0]) + name.Substring(1);
        }
    }
}
