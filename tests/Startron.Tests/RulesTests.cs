/*
 * These tests drive the game's per-screen Processing classes and utility helpers against a
 * two-system cosmos held in the static GameState. The static constructor prepares settings and a
 * Game once, and the instance constructor, which xUnit runs before every fact, rebuilds the
 * systems and resets the GameState fields the facts read. Each fact sets a few more fields, feeds
 * an Input with chosen keys into a Process method, and asserts on GameState fields, transmissions,
 * inventory rows and entity maps. Fields the constructor does not reset, such as damageChoice,
 * lookingAtCollectible and mode, are put back at the end of the facts that change them.
 */
using Startron;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// The rules of play through the screens' Processing classes, on a two-system cosmos.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Runs once, before the first fact of the class. Settings are reset before the Game is
        /// built, and the Game object is discarded, so it is kept only for what its constructor
        /// sets up.
        /// </summary>
        static RulesTests()
        {
            InitialisationUtil.ResetSettings();
            new Game(120, 60);
        }

        /// <summary>
        /// xUnit creates a new instance for every fact, so this reset runs before each one and no
        /// fact sees another's cosmos.
        /// </summary>
        public RulesTests()
        {
            // Home sits at cosmos position (0,0), and its e of 1 links east to index 1 of the
            // systems array.
            Startron.System home = new Startron.System { name = "Home", type = 2, x = 0, y = 0, e = 1 };
            // Home has three entities, at indices 0 to 2. Only index 0 has a map (64 by 64), which
            // is the map the cargo-bay and story facts write tiles into.
            home.entities = new Entity[]
            {
                new Entity { name = "Rock", type = 1, map = new byte[64, 64], width = 64, height = 64 },
                new Entity { name = "Crate", type = 5 },
                new Entity { name = "Terra", type = 3, x = 40 },
            };
            // Far is five units east, and its w of 0 links back to Home, matching Home's e link.
            // Its entity array is empty.
            Startron.System far = new Startron.System { name = "Far", type = 10, x = 5, y = 0, w = 0, entities = new Entity[0] };
            GameState.systems = new Startron.System[] { home, far };
            // systemCount is kept equal to the length of the array assigned above.
            GameState.systemCount = 2;
            GameState.inSystem = 0;
            GameState.inEntity = -1;
            GameState.targetEntity = -1;
            GameState.location = 0;
            GameState.perspective = 0;
            GameState.keyLock = false;
            GameState.captainsLogOpen = false;
            GameState.transmissionsOpen = false;
            // The transmissions list is cleared in place rather than replaced.
            GameState.transmissions.Clear();
            GameState.viewingTransmission = 0;
            // Inventory has 32 rows, each holding an item code in column 0 and an amount in column
            // 1, as the inventory fact reads them.
            GameState.inventory = new short[32, 2];
            // Addons, damages and collectibles are fixed-size byte sets used through
            // AttributeUtil, where a 0 marks a free slot.
            GameState.addons = new byte[4];
            GameState.damages = new byte[4];
            GameState.collectibles = new byte[16];
            // Six slots, which is the number of lines the bridge chat keeps.
            GameState.leftBridgeChat = new string[6];
            GameState.actionStations = false;
            GameState.buildUnlimited = false;
            GameState.storyPoint = 0;
            GameState.poweredMineFlag = false;
            GameState.cosmosClock = 0;
            GameState.chits = 0;
            GameState.message = null;
            GameState.warning = null;
            // These three system indices use -1 for no system.
            GameState.wormHoleTargetSystem = -1;
            GameState.lintorianSystem = -1;
            GameState.beeboopSystem = -1;
        }

        [Fact]
        public void MenuKeysToggleDeveloperItemAndUnlimitedBuildModes()
        {
            // devMode and itemMode are not reset by the constructor, so the fact compares against
            // their values at entry rather than against fixed values.
            bool dev = GameState.devMode, item = GameState.itemMode;
            MenuProcessing.Process(new Input { dKey = true, iKey = true, uKey = true });
            Assert.Equal(!dev, GameState.devMode);
            Assert.Equal(!item, GameState.itemMode);
            Assert.True(GameState.buildUnlimited);
            Assert.Equal("Unlimited build mode on", GameState.message);
            MenuProcessing.Process(new Input { dKey = true, iKey = true, uKey = true });
            Assert.Equal(dev, GameState.devMode);
            Assert.False(GameState.buildUnlimited);
        }

        [Fact]
        public void GalaxyArrowFollowsALinkAndEnteringSendsTheWelcomeOnce()
        {
            // Places the ship at system 0's cosmos coordinates with no systems visited yet.
            GameState.visitedSystems = 0;
            GameState.cosmosPosX = 0;
            GameState.cosmosPosY = 0;
            GameState.systemAvailable = true;
            // The right arrow follows Home's e link from index 0 to index 1. systemAvailable is
            // cleared by the move, which is why the fact sets it again before each later input.
            CosmosProcessing.Process(new Input { rightKey = true });
            Assert.Equal(1, GameState.inSystem);
            Assert.False(GameState.systemAvailable);

            GameState.lintorianSystem = 1;
            GameState.systemAvailable = true;
            CosmosProcessing.Process(new Input { iKey = true });
            Assert.Equal(GameState.AT, GameState.location);
            Transmission welcome = GameState.GetLastTransmission();
            Assert.Equal(12, welcome.frame);
            Assert.Equal(1, welcome.systemIndex);
            Assert.False(welcome.seen);

            // Entering the same system a second time leaves the transmission count at one and
            // visitedSystems at 1, so both the welcome and the visit count happen only on the
            // first entry.
            GameState.location = 0;
            GameState.systemAvailable = true;
            CosmosProcessing.Process(new Input { iKey = true });
            Assert.Single(GameState.transmissions);
            Assert.Equal(1, GameState.visitedSystems);
        }

        [Fact]
        public void SystemTargetsFliesLootsWithTheGrabberAndLeaves()
        {
            GameState.location = GameState.AT;
            // With targetEntity at -1, the first up arrow selects index 2, the last of Home's
            // three entities, and the next up arrow steps down to index 1.
            SystemProcessing.Process(new Input { upKey = true });
            Assert.Equal(2, GameState.targetEntity);
            SystemProcessing.Process(new Input { upKey = true });
            Assert.Equal(1, GameState.targetEntity);

            // Gives the ship addon 1 before G is pressed at entity 1.
            AttributeUtil.Add(GameState.addons, 1);
            GameState.inEntity = 1;
            GameState.bodyAvailable = true;
            // Looting empties slot 1 of the entity array itself, so GetCurrentEntity returns null
            // for it afterwards. The loot lands either in inventory row 0 or as collectible 242,
            // which is why the check accepts either.
            SystemProcessing.Process(new Input { gKey = true });
            Assert.Null(GameState.systems[0].entities[1]);
            Assert.True(GameState.inventory[0, 1] > 0 || AttributeUtil.Contains(GameState.collectibles, 242));
            Assert.Null(GameUtil.GetCurrentEntity());

            // G on the emptied slot while still at another body.
            GameState.inEntity = 2;
            GameState.bodyAvailable = true;
            // targetEntity is still 1, the emptied slot, and G is expected to move inEntity to
            // that index.
            SystemProcessing.Process(new Input { gKey = true });
            Assert.Equal(1, GameState.inEntity);

            // O leaves the body: location goes back to 0 and inEntity to -1.
            SystemProcessing.Process(new Input { oKey = true });
            Assert.Equal(0, GameState.location);
            Assert.Equal(-1, GameState.inEntity);
        }

        [Fact]
        public void LandingCreditsTheBodysRatingsForTheTimeAway()
        {
            GameState.location = GameState.AT;
            Entity terra = GameState.systems[0].entities[2];
            terra.ratingProduction = 100;
            terra.absentTime = 0;
            GameState.cosmosClock = 50;
            GameState.inEntity = 2;
            GameState.bodyAvailable = true;
            SystemProcessing.Process(new Input { iKey = true });
            Assert.Equal(GameState.ORBITING, GameState.location);
            Assert.Equal(50, GameState.chits);
        }

        [Fact]
        public void WormholeJumpNeedsTheDriveAndPicksTheNextWormholeSystem()
        {
            // A third system of the same type as Far (10) is appended at index 2, so a jump from
            // Far has a next system of that type to pick.
            Startron.System other = new Startron.System { name = "Other", type = 10, entities = new Entity[0] };
            GameState.systems = new Startron.System[] { GameState.systems[0], GameState.systems[1], other };
            GameState.systemCount = 3;
            GameState.inSystem = 1;
            GameState.location = GameState.AT;
            GameState.centreScale = 1;
            // Without addon 2, H leaves wormHoleTargetSystem at -1.
            SystemProcessing.Process(new Input { hKey = true });
            Assert.Equal(-1, GameState.wormHoleTargetSystem);

            // With addon 2 present, H from system 1 sets the target to index 2, the next system of
            // type 10 after the current one.
            AttributeUtil.Add(GameState.addons, 2);
            GameState.targetEntity = GameState.inEntity = 2;
            SystemProcessing.Process(new Input { hKey = true });
            Assert.Equal(2, GameState.wormHoleTargetSystem);

            // The jump arrives without the target and entity of the system it left.
            GameState.centreScale = 3;
            // Empty inputs are processed with 40 ms pauses, at most 20 times (about 0.8 s in all),
            // until the target resets to -1. By then inSystem has become 2.
            for (int i = 0; i < 20 && GameState.wormHoleTargetSystem > -1; i++)
            {
                global::System.Threading.Thread.Sleep(40);
                SystemProcessing.Process(new Input());
            }
            Assert.Equal(2, GameState.inSystem);
            Assert.Equal(-1, GameState.targetEntity);
            Assert.Equal(-1, GameState.inEntity);
        }

        [Fact]
        public void BridgeActionsAnswerInTheChatOnlyAtActionStations()
        {
            // Without action stations, H writes nothing to the left chat.
            GameState.perspective = GameState.BRIDGE;
            BridgeProcessing.Process(new Input { hKey = true });
            Assert.Null(GameState.leftBridgeChat[0]);

            // T and H arrive in one Input. Action stations turn on, and H in that same frame
            // already gets the nothingToHail reply, since targetEntity is -1.
            BridgeProcessing.Process(new Input { tKey = true, hKey = true });
            Assert.True(GameState.actionStations);
            Assert.Equal(GameState.text.GetText("nothingToHail"), GameState.leftBridgeChat[0]);

            // At entity 1, P writes ramMaterials to the second chat line, empties slot 1 and sets
            // drawRamLines.
            GameState.inEntity = 1;
            BridgeProcessing.Process(new Input { pKey = true });
            Assert.Equal(GameState.text.GetText("ramMaterials"), GameState.leftBridgeChat[1]);
            Assert.Null(GameState.systems[0].entities[1]);
            Assert.True(GameState.drawRamLines);
        }

        [Fact]
        public void CargoBayBeamsTheChosenItemOntoTheStructureLayer()
        {
            // The ship orbits entity 0 with the body position at (0,0) and cargo choice 0, holding
            // two of item 134.
            GameState.location = GameState.ORBITING;
            GameState.perspective = GameState.CARGOBAY;
            GameState.inEntity = 0;
            GameState.bodyPosX = 0;
            GameState.bodyPosY = 0;
            GameState.cargoChoice = 0;
            InventoryUtil.Give(GameState.inventory, 134, 2);
            // Enter places the tile for item 134 at column 32, row 48 of entity 0's map and uses
            // up one of the two items.
            CargoBayProcessing.Process(new Input { enterKey = true });
            Assert.Equal(TileUtil.GetTileFromResource(134), GameState.systems[0].entities[0].map[32, 48]);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 134));

            // Once damage 4 is in the damages set, the same Enter leaves the cleared tile at 0 and
            // sets the damagedTelepopper warning instead.
            AttributeUtil.Add(GameState.damages, 4);
            GameState.systems[0].entities[0].map[32, 48] = 0;
            CargoBayProcessing.Process(new Input { enterKey = true });
            Assert.Equal(0, GameState.systems[0].entities[0].map[32, 48]);
            Assert.Equal(GameState.text.GetText("damagedTelepopper"), GameState.warning);
        }

        [Fact]
        public void EngineeringRepairTakesThePartsOrNothing()
        {
            GameState.perspective = GameState.ENGINEERING;
            // Damage slot 1 holds value 3 and is the one chosen for repair.
            GameState.damages[1] = 3;
            GameState.damageChoice = 1;
            InventoryUtil.Give(GameState.inventory, 128, 1);
            // With only one item 128 in the inventory, P changes nothing: the damage stays at 3
            // and the item stays.
            EngineeringProcessing.Process(new Input { pKey = true });
            Assert.Equal(3, GameState.damages[1]);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 128));

            // After adding two of item 133, the repair clears the damage and takes one 128 and one
            // 133, leaving a single 133.
            InventoryUtil.Give(GameState.inventory, 133, 2);
            EngineeringProcessing.Process(new Input { pKey = true });
            Assert.Equal(0, GameState.damages[1]);
            Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, 128));
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 133));
            // damageChoice is not reset by the constructor, so it is put back here for later
            // facts.
            GameState.damageChoice = 0;
        }

        [Fact]
        public void ReadyroomStepsThroughTheSixteenCollectibles()
        {
            GameState.perspective = GameState.READYROOM;
            // Starting at index 15, the right arrow stays at 15 because it is the last of the 16
            // collectibles, while the left arrow moves to 14.
            GameState.lookingAtCollectible = 15;
            ReadyroomProcessing.Process(new Input { rightKey = true });
            Assert.Equal(15, GameState.lookingAtCollectible);
            ReadyroomProcessing.Process(new Input { leftKey = true });
            Assert.Equal(14, GameState.lookingAtCollectible);
            // lookingAtCollectible is not reset by the constructor, so it is restored here.
            GameState.lookingAtCollectible = 0;
        }

        [Fact]
        public void TransmissionsShowTheNewestAndBrowseWithPlusAndMinus()
        {
            // The two SendTransmission calls use different overloads. After both, the view points
            // at index 1, the newest, which is still unseen.
            GameUtil.SendTransmission(0, "one");
            GameUtil.SendTransmission(5, 1, "two");
            Assert.Equal(1, GameState.viewingTransmission);
            Assert.False(GameState.GetLastTransmission().seen);

            // Minus moves the view from 1 to 0, and running this screen marks the newest
            // transmission seen.
            TransmissionsProcessing.Process(new Input { minusKey = true });
            Assert.Equal(0, GameState.viewingTransmission);
            Assert.True(GameState.GetLastTransmission().seen);
            // With two transmissions, minus from 0 wraps around to 1, and plus from 1 wraps around
            // to 0.
            TransmissionsProcessing.Process(new Input { minusKey = true });
            Assert.Equal(1, GameState.viewingTransmission);
            TransmissionsProcessing.Process(new Input { plusKey = true });
            Assert.Equal(0, GameState.viewingTransmission);
        }

        [Fact]
        public void HailingASecondSilentSourceSendsItsOwnStatic()
        {
            GameUtil.SendTransmission(0, "one");
            GameState.location = GameState.AT;
            GameState.bodyAvailable = true;
            GameState.systems[0].entities[2].type = 5;
            GameState.inEntity = 1;
            SystemProcessing.Process(new Input { iKey = true });
            GameState.inEntity = 2;
            SystemProcessing.Process(new Input { iKey = true });
            // Each hail adds its own static transmission, giving three in all. The last one
            // carries entityIndex 2, so a second silent source is not merged with the first.
            Assert.Equal(3, GameState.transmissions.Count);
            Assert.Equal(2, GameState.GetLastTransmission().entityIndex);
            Assert.Equal(GameState.text.GetText("static"), GameState.GetLastTransmission().text);
        }

        [Fact]
        public void StoryMovesFromTheFirstCallToTheLogAndTheMineMaterials()
        {
            // At clock 10 the story sends story1 from entity 1 but leaves storyPoint at 0.
            GameState.cosmosClock = 10;
            StoryProcessing.Process();
            Transmission first = GameState.GetLastTransmission();
            Assert.Equal(GameState.text.GetText("story1"), first.text);
            Assert.Equal(1, first.entityIndex);
            Assert.Equal(0, GameState.storyPoint);

            // The log opens through the game's grave key.
            GameState.mode = MenuState.GAME;
            // A fresh Game is built only to run one frame in GAME mode with the grave key. That
            // frame opens the log, moves storyPoint to 1 and sends story2.
            new Game(120, 60).Process(new Input { gravKey = true });
            Assert.True(GameState.captainsLogOpen);
            Assert.Equal(1, GameState.storyPoint);
            Assert.Equal(GameState.text.GetText("story2"), GameState.GetLastTransmission().text);

            // Gives the pairs (item, amount): 133×2, 128×1, 129×1, 136×4 and 141×7. With these
            // held, the next story step moves storyPoint to 2 and sends story3.
            foreach (int[] need in new[] { new[] { 133, 2 }, new[] { 128, 1 }, new[] { 129, 1 }, new[] { 136, 4 }, new[] { 141, 7 } })
            {
                InventoryUtil.Give(GameState.inventory, need[0], need[1]);
            }
            StoryProcessing.Process();
            Assert.Equal(2, GameState.storyPoint);
            Assert.Equal(GameState.text.GetText("story3"), GameState.GetLastTransmission().text);
            // The log flag and mode are restored because the constructor resets the log flag but
            // not mode.
            GameState.captainsLogOpen = false;
            GameState.mode = MenuState.MENU;
        }

        [Fact]
        public void AMineOffADepositSendsItsHintOnlyOnce()
        {
            // At story point 2, with the ship in entity 0, tile 105 is written at column 3, row
            // 40.
            GameState.storyPoint = 2;
            GameState.inEntity = 0;
            GameState.systems[0].entities[0].map[3, 40] = 105;
            // Two calls in a row still yield one story4N transmission, so the hint is sent only
            // once.
            StoryProcessing.Process();
            StoryProcessing.Process();
            Assert.Single(GameState.transmissions);
            Assert.Equal(GameState.text.GetText("story4N"), GameState.GetLastTransmission().text);

            // Writing tile 6 at column 3, row 8 of the same map lets the next call move storyPoint
            // to 3.
            GameState.systems[0].entities[0].map[3, 8] = 6;
            StoryProcessing.Process();
            Assert.Equal(3, GameState.storyPoint);
        }

        [Fact]
        public void CurrentEntityIsNullOutsideTheListAndForAnEmptiedSlot()
        {
            // Index -1 and index 3 (one past Home's three entities) both give null, index 2 gives
            // Terra, and a nulled slot gives null too.
            GameState.inEntity = -1;
            Assert.Null(GameUtil.GetCurrentEntity());
            GameState.inEntity = 3;
            Assert.Null(GameUtil.GetCurrentEntity());
            GameState.inEntity = 2;
            Assert.Equal("Terra", GameUtil.GetCurrentEntity().name);
            GameState.systems[0].entities[2] = null;
            Assert.Null(GameUtil.GetCurrentEntity());
        }

        [Fact]
        public void GiveStacksAndTakeEmptiesRowsAcrossTheInventory()
        {
            short[,] inv = GameState.inventory;
            // Rows 0 and 2 hold item 134 with amounts 2 and 3, and row 1 holds code 129 with
            // amount 0. GetAmount sums the matching rows: 2 + 3 = 5.
            inv[0, 0] = 134;
            inv[0, 1] = 2;
            inv[1, 0] = 129;
            inv[1, 1] = 0;
            inv[2, 0] = 134;
            inv[2, 1] = 3;
            Assert.Equal(5, InventoryUtil.GetAmount(inv, 134));

            // Giving four of item 136 reuses row 1, so a row with amount 0 counts as free even
            // though its code is not 0.
            Assert.True(InventoryUtil.Give(inv, 136, 4));
            Assert.Equal(136, inv[1, 0]);
            // With no amount given, Give adds one to the first matching row: row 0 goes from 2 to
            // 3.
            Assert.True(InventoryUtil.Give(inv, 134));
            Assert.Equal(3, inv[0, 1]);

            // Taking four of item 134 empties row 0 (all three of its items, with its code set to
            // 0) and takes the last one from row 2, leaving 2 there.
            Assert.True(InventoryUtil.Take(inv, 134, 4));
            Assert.Equal(0, inv[0, 0]);
            Assert.Equal(2, inv[2, 1]);
            // A Take of 5 with only 2 left returns false, and the test expects row 2's code to be
            // 0 and Contains to be false afterwards.
            Assert.False(InventoryUtil.Take(inv, 134, 5));
            Assert.False(InventoryUtil.Contains(inv, 134));
            Assert.Equal(0, inv[2, 0]);

            // Codes 100 to 131 are all new, and 31 rows are free besides row 1, so the 32nd Give
            // already finds no room. Give of item 144 then returns false.
            for (int i = 0; i < 32; i++)
            {
                InventoryUtil.Give(inv, 100 + i);
            }
            Assert.False(InventoryUtil.Give(inv, 144));
        }

        [Fact]
        public void ASetTakesEachValueOnceAndNothingWhenFull()
        {
            // In a two-slot set, a duplicate Add returns false, and an Add once both slots are
            // filled returns false without storing the value.
            byte[] set = new byte[2];
            Assert.True(AttributeUtil.Add(set, 1));
            Assert.False(AttributeUtil.Add(set, 1));
            Assert.True(AttributeUtil.Add(set, 2));
            Assert.False(AttributeUtil.Add(set, 3));
            Assert.False(AttributeUtil.Contains(set, 3));

            // Remove zeroes the slot it finds, giving {0, 2}. The next Add fills that first zero
            // slot, giving {3, 2}.
            Assert.True(AttributeUtil.Remove(set, 1));
            Assert.Equal(new byte[] { 0, 2 }, set);
            Assert.True(AttributeUtil.Add(set, 3));
            Assert.Equal(new byte[] { 3, 2 }, set);
        }

        [Fact]
        public void TheBridgeChatKeepsTheSixNewestLines()
        {
            // Seven lines go into six slots: line0 drops out, line1 moves to slot 0, and the
            // newest, line6, sits in slot 5.
            for (int i = 0; i < 7; i++)
            {
                GameUtil.AddLeftBridgeMessage("line" + i);
            }
            Assert.Equal("line1", GameState.leftBridgeChat[0]);
            Assert.Equal("line6", GameState.leftBridgeChat[5]);
        }
    }
}
