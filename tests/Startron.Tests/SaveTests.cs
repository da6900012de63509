/*
 * These tests run the menu, the cosmos generator, and saving and loading through one shared Game,
 * using real save and config files. OnMenu gives each fact a save name of its own, runs one idle
 * menu frame, and then resets the menu fields and the two WriteUtil tasks. Press turns one key
 * into a single processed frame. Facts generate or save, reload, assert on GameState and the
 * generated systems, and then remove both files with DeleteSave. ResetSettings starts the shared
 * Game and also brackets the language fact.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Startron;
using Xunit;

namespace Startron.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Built once for the class by Start, which resets settings before constructing the Game.
        /// </summary>
        private static readonly Game game = Start();

        private static Game Start()
        {
            InitialisationUtil.ResetSettings();
            return new Game(120, 60);
        }

        /// <summary>
        /// Menu state with a save name of its own and fresh, unstarted tasks.
        /// </summary>
        private static Input OnMenu()
        {
            // A GUID suffix gives each fact its own cosmos file name.
            GameState.cosmosName = "savetest-" + Guid.NewGuid().ToString("N");
            GameState.mode = MenuState.MENU;
            // One idle frame first: the menu's first use checks for the cosmos.
            game.Process(new Input());
            // These resets come after the idle frame, so whatever that frame's cosmos check set is
            // overwritten before the fact begins.
            GameState.savingTick = 0;
            GameState.cosmosExists = false;
            GameState.keyLock = false;
            GameState.warning = null;
            GameState.autosaveInterval = 0;
            // Both tasks are new and not yet started, so the menu's G and Escape, the facts' Wait,
            // and RunSynchronously act on tasks that belong to this fact.
            WriteUtil.generationThread = new Task(() => CosmosGenerator.Generate());
            WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
            return new Input();
        }

        private static void Press(Input input, Action<Input> key)
        {
            // Reset clears the previous press before one key is set, so keys never pile up across
            // presses.
            input.Reset();
            key(input);
            // keyLock is cleared before every frame, so each press starts with it false.
            GameState.keyLock = false;
            game.Process(input);
        }

        private static void DeleteSave()
        {
            // Removes both the cosmos file for this fact's name and the shared config file.
            File.Delete(WriteUtil.GetCosmosPath(GameState.cosmosName));
            File.Delete(WriteUtil.GetConfigPath());
        }

        [Fact]
        public void GOnTheMenuGeneratesAndPEntersTheGalaxyAtSystemZero()
        {
            Input input = OnMenu();
            // G starts the generation task, and Wait blocks until the cosmos file is written.
            Press(input, i => i.gKey = true);
            WriteUtil.generationThread.Wait();
            // A G before the finished task is replaced starts nothing.
            Press(input, i => i.gKey = true);
            ReadUtil.CheckForCosmos(GameState.cosmosName);
            Assert.True(GameState.cosmosExists);

            // inSystem is set to 5 to show that P after generation starts at system 0, at location
            // 0 and at system 0's coordinates, with no transmissions and a 16-line log.
            GameState.inSystem = 5;
            Press(input, i => i.pKey = true);
            Assert.Equal(MenuState.GAME, GameState.mode);
            Assert.Equal(0, GameState.location);
            Assert.Equal(0, GameState.inSystem);
            Assert.Equal(GameState.systems[0].x, GameState.cosmosPosX);
            Assert.Equal(GameState.systems[0].y, GameState.cosmosPosY);
            Assert.Empty(GameState.transmissions);
            Assert.Equal(16, GameState.captainsLog.Length);
            DeleteSave();
        }

        [Fact]
        public void GeneratedLinksAreMutualFollowTheCompassAndFormATreeFromSystemZero()
        {
            OnMenu();
            // Generate is called directly, and the file is deleted at once because only the
            // in-memory systems are checked.
            CosmosGenerator.Generate();
            DeleteSave();
            System[] systems = GameState.systems;
            Assert.True(systems.Length >= 64);
            Assert.Equal(systems.Length, GameState.systemCount);

            int links = 0;
            foreach (System sys in systems)
            {
                // Each direction link must be returned by the neighbour's opposite link. A north
                // neighbour lies at a smaller y, and an east neighbour at a larger x.
                if (sys.n > -1) { links++; Assert.Same(sys, systems[systems[sys.n].s]); Assert.True(systems[sys.n].y < sys.y); }
                if (sys.s > -1) { links++; Assert.Same(sys, systems[systems[sys.s].n]); }
                if (sys.e > -1) { links++; Assert.Same(sys, systems[systems[sys.e].w]); Assert.True(systems[sys.e].x > sys.x); }
                if (sys.w > -1) { links++; Assert.Same(sys, systems[systems[sys.w].e]); }
                Assert.InRange(sys.type, 1, 10);
                Assert.InRange(sys.x, -30, 30);
                Assert.InRange(sys.y, -30, 30);
            }
            // Connected with one link fewer than systems, so there is no loop.
            var reached = new HashSet<int> { 0 };
            var open = new Stack<int>(reached);
            while (open.Count > 0)
            {
                System sys = systems[open.Pop()];
                foreach (int next in new[] { sys.n, sys.s, sys.e, sys.w })
                {
                    if (next > -1 && reached.Add(next))
                    {
                        open.Push(next);
                    }
                }
            }
            Assert.Equal(systems.Length, reached.Count);
            Assert.Equal(2 * (systems.Length - 1), links);

            // At least two systems must be wormholes, and some asteroid-field system with at least
            // one open side must hold an entity of type 7.
            Assert.True(Array.FindAll(systems, s => s.type == SystemState.WORM_HOLE).Length >= 2);
            Assert.Contains(systems, s => s.type == SystemType.ASTEROID_FIELD && (s.n == -1 || s.s == -1 || s.e == -1 || s.w == -1) && Array.Exists(s.entities, e => e.type == 7));
            Assert.NotEqual(GameState.lintorianSystem, GameState.beeboopSystem);
            Assert.NotNull(systems[0].entities[1]);
        }

        [Fact]
        public void BodiesHaveTheMapSizesTheBodyViewDrawsWithDepositsAndStationsADock()
        {
            OnMenu();
            CosmosGenerator.Generate();
            DeleteSave();
            // Maps a body type to its (width, height). Types missing from this map must have no
            // map at all.
            var sizes = new Dictionary<int, (int, int)> { { 1, (64, 64) }, { 2, (128, 64) }, { 3, (256, 128) }, { 4, (128, 128) }, { 7, (32, 32) } };
            foreach (System sys in GameState.systems)
            {
                foreach (Entity ent in sys.entities)
                {
                    Assert.InRange(ent.type, 1, 9);
                    Assert.False(string.IsNullOrEmpty(ent.name));
                    if (!sizes.TryGetValue(ent.type, out var size))
                    {
                        Assert.Null(ent.map);
                        continue;
                    }
                    Assert.Equal(size, (ent.map.GetLength(0), ent.map.GetLength(1)));
                    Assert.Equal(size, (ent.width, ent.height));
                    var ground = new List<byte>();
                    // Collects only the tiles in rows where y is below half the height.
                    for (int x = 0; x < ent.width; x++)
                    {
                        for (int y = 0; y < ent.height / 2; y++)
                        {
                            ground.Add(ent.map[x, y]);
                        }
                    }
                    // A type-7 body must contain tile 104 in that half, and every other mapped
                    // body at least one minable tile.
                    if (ent.type == 7)
                    {
                        Assert.Contains((byte)104, ground);
                    }
                    else
                    {
                        Assert.Contains(ground, t => TileUtil.TileIsMinable(t));
                    }
                }
            }
        }

        [Fact]
        public void EscapeSavesAndPContinuesWhereThePlayerWas()
        {
            Input input = OnMenu();
            // A generated cosmos is loaded and then changed in ways the reload must bring back:
            // position, inventory, chits, log text, a transmission, a visited flag, a map tile, an
            // absent time and a removed entity.
            CosmosGenerator.Generate();
            Assert.True(ReadUtil.LoadCosmos(GameState.cosmosName));
            GameState.mode = MenuState.GAME;
            System[] before = GameState.systems;
            GameState.inSystem = 3;
            GameState.cosmosPosX = before[3].x;
            GameState.cosmosPosY = before[3].y;
            InventoryUtil.Give(GameState.inventory, 133, 5);
            GameState.chits = 321;
            // The line being typed in the open log is saved too (past the story's stage that
            // opening the log moves on).
            GameState.storyPoint = 1;
            GameState.captainsLogOpen = true;
            GameState.captainsLogLine = 2;
            GameState.typedString = "day two";
            // The transmission text contains one <br/>, and after the reload its lineCount is 2.
            GameState.transmissions.Add(new Transmission(4, 3, 1, -1, -1, "hello<br/>there"));
            before[3].visited = true;
            before[0].entities[2].map[5, 5] = 105;
            before[0].entities[2].absentTime = 42;
            before[0].entities[3] = null;

            // Escape returns to the menu and starts saving, which savingTick above 0 shows. Wait
            // lets the save task finish before the state is wiped.
            Press(input, i => i.escapeKey = true);
            Assert.Equal(MenuState.MENU, GameState.mode);
            Assert.True(GameState.savingTick > 0);
            WriteUtil.saveThread.Wait();

            // Overwrites what the reload should restore, so the checks below can pass only through
            // the file.
            GameState.inSystem = 0;
            GameState.chits = 0;
            GameState.inventory = new short[32, 2];
            GameState.transmissions.Clear();
            GameState.captainsLog[2] = "";
            ReadUtil.CheckForCosmos(GameState.cosmosName);
            Press(input, i => i.pKey = true);
            DeleteSave();

            Assert.Equal(MenuState.GAME, GameState.mode);
            Assert.Equal(3, GameState.inSystem);
            Assert.Equal(before[3].x, GameState.cosmosPosX);
            Assert.Equal(before[3].y, GameState.cosmosPosY);
            Assert.Equal(321, GameState.chits);
            Assert.Equal(5, InventoryUtil.GetAmount(GameState.inventory, 133));
            Assert.Equal("day two", GameState.captainsLog[2]);
            Assert.False(GameState.captainsLogOpen);
            GameState.captainsLogLine = 0;
            Transmission t = Assert.Single(GameState.transmissions);
            Assert.Equal(((byte)4, 3, 1, "hello<br/>there", 2), (t.frame, t.systemIndex, t.entityIndex, t.text, t.lineCount));

            // Loading builds a new systems array, and every system's links, coordinates and entity
            // fields, together with each entity map, must match the array that was saved.
            Assert.NotSame(before, GameState.systems);
            Assert.Equal(before.Length, GameState.systems.Length);
            Assert.True(GameState.systems[3].visited);
            Assert.Null(GameState.systems[0].entities[3]);
            Assert.Equal(105, GameState.systems[0].entities[2].map[5, 5]);
            Assert.Equal(42, GameState.systems[0].entities[2].absentTime);
            for (int i = 0; i < before.Length; i++)
            {
                Assert.Equal((before[i].name, before[i].type, before[i].x, before[i].y, before[i].n, before[i].s, before[i].e, before[i].w), (GameState.systems[i].name, GameState.systems[i].type, GameState.systems[i].x, GameState.systems[i].y, GameState.systems[i].n, GameState.systems[i].s, GameState.systems[i].e, GameState.systems[i].w));
                for (int j = 0; j < before[i].entities.Length; j++)
                {
                    Entity a = before[i].entities[j];
                    Entity b = GameState.systems[i].entities[j];
                    // An entity removed before the save is skipped here; its slot was checked for
                    // null above.
                    if (a == null)
                    {
                        continue;
                    }
                    Assert.Equal((a.type, a.subType, a.name, a.angle, a.distance, a.width, a.height), (b.type, b.subType, b.name, b.angle, b.distance, b.width, b.height));
                    Assert.Equal(a.map, b.map);
                }
            }
        }

        [Fact]
        public void PWithTheFileGoneWarnsAndStaysOnTheMenu()
        {
            Input input = OnMenu();
            CosmosGenerator.Generate();
            ReadUtil.CheckForCosmos(GameState.cosmosName);
            Assert.True(GameState.cosmosExists);
            // The menu still believes the cosmos exists, but the file is gone, so P shows the
            // missingFile warning and stays on the menu.
            DeleteSave();
            Press(input, i => i.pKey = true);
            Assert.Equal(MenuState.MENU, GameState.mode);
            Assert.Equal(GameState.text.GetText("missingFile"), GameState.warning);
        }

        [Fact]
        public void ABrokenOrCutOffFileDoesNotLoad()
        {
            OnMenu();
            string path = WriteUtil.GetCosmosPath(GameState.cosmosName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A text file that is not a cosmos fails to load.
            File.WriteAllText(path, "not a cosmos");
            Assert.False(ReadUtil.LoadCosmos(GameState.cosmosName));

            CosmosGenerator.Generate();
            byte[] whole = File.ReadAllBytes(path);
            // Keeps only the first half of a real save's bytes, which also fails to load.
            File.WriteAllBytes(path, whole[..(whole.Length / 2)]);
            Assert.False(ReadUtil.LoadCosmos(GameState.cosmosName));
            DeleteSave();
        }

        [Fact]
        public void TheLanguagePickedInTheMenuSurvivesASaveAndARestart()
        {
            OnMenu();
            GameState.language = "en";
            GameState.newLanguage = "de";
            GameState.autosaveInterval = 45000;
            // The save task is still unstarted from OnMenu, so RunSynchronously writes the config
            // on this thread.
            WriteUtil.saveThread.RunSynchronously();
            File.Delete(WriteUtil.GetCosmosPath(GameState.cosmosName));

            // After the settings are reset, LoadConfig restores the picked language "de", the
            // 45000 autosave interval and language selector 1.
            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();
            File.Delete(WriteUtil.GetConfigPath());
            Assert.Equal("de", GameState.language);
            Assert.Equal(45000, GameState.autosaveInterval);
            Assert.Equal(1, GameState.languageSelector);
            // Settings are reset again so later facts start from the defaults.
            InitialisationUtil.ResetSettings();
        }
    }
}
