/*
 * Tests for docked play, where every test works on the shared static GameState. A test builds a
 * docked state with Dock, sets keys on an Input, runs StationProcessing.Process once or more, and
 * checks the static fields it changed. Turning, dealing and rock movement need real time to pass,
 * so those tests sleep between passes and stop at a pass cap. The Spacejack tests use Hand, Table,
 * Pass and BetTwo to place chosen cards and step one mode at a time. Dispose resets the state
 * after each test, and Dock also calls it first, so no test sees what another one left.
 */
using System.Threading;
using Startron.RockBlaster;
using Startron.Spacejack;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, which is how the reset
    /// runs. The interface is qualified with global:: because System here names the game's own
    /// System type, as used in Dock.
    /// </summary>
    public class StationTests : global::System.IDisposable
    {
        /// <summary>
        /// Only the construction matters; nothing reads this field. The edge-line test builds a
        /// second Game and keeps the currentMap it leaves.
        /// </summary>
        private static readonly Game game = new Game(120, 60);

        /// <summary>
        /// Puts back the start values of what the tests touch.
        /// </summary>
        public void Dispose()
        {
            // Fields go back to the values the tests expect at the start: an empty system list, no
            // entity, the promenade and a camera at the origin facing yaw 0.
            GameState.systems = new System[0];
            GameState.inEntity = -1;
            GameState.perspective = 0;
            GameState.room = GameState.ROOM_PROMENADE;
            GameState.cam3DAY = GameState.cam3DX = GameState.cam3DZ = 0;
            // A value of -1 means no turn is in progress; ARoomKeyTurnsTowardItsDoorThenEnters
            // waits for target3DAngleFrom to return to -1 once a turn ends.
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            GameState.menuChoice = 0;
            GameState.currentMenu = null;
            GameState.conversation = null;
            GameState.page = 0;
            GameState.chits = 0;
            // New arrays of the same shapes replace whatever earlier buys, add-ons or collectibles
            // a test left behind.
            GameState.inventory = new short[32, 2];
            GameState.addons = new byte[4];
            GameState.collectibles = new byte[16];
            GameState.engineColour = 12;
            // The pirate shop test sets headline to null after Dock, so a non-null headline there
            // shows that a pass wrote one.
            GameState.message = GameState.warning = null;
            GameState.headline = "";
            GameState.rockBlasterHighScore = 0;
            RockBlasterGameState.alive = false;
        }

        /// <summary>
        /// Docked at entity 0 of a plain system, on the promenade, with 1000 chits and an empty
        /// hold.
        /// </summary>
        private Input Dock(byte systemType = 0)
        {
            // English first, so the texts the tests compare, such as the noFunds warning, come
            // from one language even after TextsTests switches it.
            InitialisationUtil.SwitchLanguage("en");
            // Dispose runs here as well as after each test, because tests like
            // EachRoomKeyEntersFromInsideItsArc dock several times in one test.
            Dispose();
            System system = new System();
            system.type = systemType;
            system.n = system.s = system.e = system.w = -1;
            // One entity, so inEntity 0 indexes a real entry; EachRoomKeyEntersFromInsideItsArc
            // swaps in two entities to dock at index 1.
            system.entities = new Entity[] { new Entity() };
            system.entities[0].name = "Dock";
            GameState.systems = new System[] { system };
            GameState.inSystem = 0;
            GameState.inEntity = 0;
            GameState.perspective = GameState.STATION;
            // 1000 chits is the base the shop and bet tests count from, for example 1000 - 2 = 998
            // after a bet of 2.
            GameState.chits = 1000;
            GameState.keyLock = false;
            // A new Input has no key held, so each test presses only what it sets.
            return new Input();
        }

        [Fact]
        public void UpAndDownTurnThePromenade()
        {
            Input input = Dock();
            // Each pass with up held adds 0.5 to the yaw and each pass with down held subtracts
            // 0.5: 100 becomes 100.5, then 100 and 99.5 after two down passes.
            GameState.cam3DAY = 100;
            input.upKey = true;
            StationProcessing.Process(input);
            Assert.Equal(100.5, GameState.cam3DAY);
            input.upKey = false;
            input.downKey = true;
            StationProcessing.Process(input);
            StationProcessing.Process(input);
            Assert.Equal(99.5, GameState.cam3DAY);
        }

        [Fact]
        public void ARoomKeyTurnsTowardItsDoorThenEnters()
        {
            Input input = Dock();
            // At yaw 270 the camera is outside the bar door's arc, so the first b press only sets
            // a turn target of 282 and does not enter.
            GameState.cam3DAY = 270;
            input.bKey = true;
            StationProcessing.Process(input);
            input.bKey = false;
            Assert.Equal(282, GameState.target3DAngleFrom);
            // The turn moves with time, so each pass sleeps 55 ms; 40 passes cap the wait at about
            // 2.2 seconds, and the loop stops once the target is cleared to -1.
            for (int i = 0; i < 40 && GameState.target3DAngleFrom >= 0; i++)
            {
                Thread.Sleep(55);
                StationProcessing.Process(input);
            }
            Assert.Equal(-1, GameState.target3DAngleFrom);
            // A finished turn leaves the yaw somewhere from 282 to 312, inside the arc, so a
            // second b press enters the bar and opens its menu.
            Assert.InRange(GameState.cam3DAY, 282, 312);
            input.bKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_BAR, GameState.room);
            Assert.Same(Constant.BAR_MENU, GameState.currentMenu);
        }

        [Fact]
        public void EachRoomKeyEntersFromInsideItsArc()
        {
            (double yaw, char key, byte room)[] doors =
            {
                (10, 'd', GameState.ROOM_DATABASE), (30, 'a', GameState.ROOM_ADDONS), (110, 'c', GameState.ROOM_SCRAP),
            };
            // Every yaw in the table already lies inside its door's arc, so one pass with the key
            // held moves straight into that room with no turn first.
            foreach ((double yaw, char key, byte room) in doors)
            {
                Input input = Dock();
                GameState.cam3DAY = yaw;
                input.dKey = key == 'd';
                input.aKey = key == 'a';
                input.cKey = key == 'c';
                input.bKey = key == 'b';
                StationProcessing.Process(input);
                Assert.Equal(room, GameState.room);
            }
            // Docked at entity 1, the p key at yaw 30 opens the parts shop with its own menu,
            // which is also the yaw the a key uses at entity 0.
            Input odd = Dock();
            GameState.systems[0].entities = new Entity[] { new Entity(), new Entity() };
            GameState.inEntity = 1;
            GameState.cam3DAY = 30;
            odd.pKey = true;
            StationProcessing.Process(odd);
            Assert.Equal(GameState.ROOM_PARTS, GameState.room);
            Assert.Same(Constant.PARTS_MENU, GameState.currentMenu);
        }

        [Fact]
        public void LTurnsToTheExitThenLeaves()
        {
            Input input = Dock();
            // From yaw 100, l only sets a turn target of 238 toward the exit and stays in the
            // station perspective.
            GameState.cam3DAY = 100;
            input.lKey = true;
            StationProcessing.Process(input);
            Assert.Equal(238, GameState.target3DAngleFrom);
            Assert.Equal(GameState.STATION, GameState.perspective);
            // Setting the yaw to 250 skips the timed turn; from there the next pass leaves the
            // station, with perspective 0 and the target cleared.
            GameState.cam3DAY = 250;
            StationProcessing.Process(input);
            Assert.Equal(0, GameState.perspective);
            Assert.Equal(-1, GameState.target3DAngleFrom);
        }

        [Fact]
        public void BarPatronsTalkAndTheGamesOpen()
        {
            Input input = Dock();
            GameState.room = GameState.ROOM_BAR;
            GameState.currentMenu = Constant.BAR_MENU;
            input.tKey = true;
            // With the bar menu open, t starts a conversation whose text is not empty.
            StationProcessing.Process(input);
            Assert.NotNull(GameState.conversation);
            Assert.False(string.IsNullOrEmpty(GameState.conversation.text));
            input.tKey = false;
            // While a conversation is open, l closes only the conversation and the player stays in
            // the bar.
            input.lKey = true;
            StationProcessing.Process(input);
            Assert.Null(GameState.conversation);
            Assert.Equal(GameState.ROOM_BAR, GameState.room);

            input.lKey = false;
            input.aKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_ROCK_BLASTER, GameState.room);

            // Opening Spacejack clears the table that the last game left.
            GameState.room = GameState.ROOM_BAR;
            // Table state from an earlier game is faked here: mode REVEAL, lastCard 5 and no cards
            // array.
            SpacejackGameState.mode = SpacejackConstant.REVEAL;
            SpacejackGameState.lastCard = 5;
            SpacejackGameState.cards = null;
            input.aKey = false;
            input.pKey = true;
            // Opening Spacejack with p resets the table: mode END, no cards dealt and a new array
            // of 52 cards.
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_SPACEJACK, GameState.room);
            Assert.Equal(SpacejackConstant.END, SpacejackGameState.mode);
            Assert.Equal(0, SpacejackGameState.lastCard);
            Assert.Equal(52, SpacejackGameState.cards.Length);
        }

        [Fact]
        public void DatabasePagesTurnAndStopAtTheEnds()
        {
            Input input = Dock();
            GameState.room = GameState.ROOM_DATABASE;
            // Left on page 0 does nothing, so the page never goes below zero.
            input.leftKey = true;
            StationProcessing.Process(input);
            Assert.Equal(0, GameState.page);
            input.leftKey = false;
            input.rightKey = true;
            int pages = GameState.text.database.GetLength(0);
            // Two more right presses than there are pages show that the page stops at the last
            // index, pages - 1, and does not wrap.
            for (int i = 0; i < pages + 2; i++)
            {
                StationProcessing.Process(input);
            }
            Assert.Equal(pages - 1, GameState.page);
            Assert.True(pages > 1);
            input.rightKey = false;
            // In the database, l goes back to the promenade.
            input.lKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_PROMENADE, GameState.room);
        }

        [Fact]
        public void ShopsChooseBuyAndSellWithChits()
        {
            (byte room, int[,] menu)[] shops =
            {
                (GameState.ROOM_SCRAP, Constant.SCRAP_MENU), (GameState.ROOM_PARTS, Constant.PARTS_MENU), (GameState.ROOM_PIRATE, Constant.PIRATE_MENU),
            };
            foreach ((byte room, int[,] menu) in shops)
            {
                Input input = Dock();
                GameState.headline = null;
                GameState.room = room;
                GameState.currentMenu = menu;
                // Up from menuChoice 0 wraps to the last row; two downs then go from the last row
                // to 0 and on to 1.
                input.upKey = true;
                StationProcessing.Process(input);
                Assert.Equal(menu.GetLength(0) - 1, GameState.menuChoice);
                input.upKey = false;
                input.downKey = true;
                StationProcessing.Process(input);
                StationProcessing.Process(input);
                Assert.Equal(1, GameState.menuChoice);
                input.downKey = false;

                // Enter buys the chosen row: column 1 is the price taken from the chits, and one
                // of the item in column 0 goes into the inventory.
                input.enterKey = true;
                StationProcessing.Process(input);
                Assert.Equal(1000 - menu[1, 1], GameState.chits);
                Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, menu[1, 0]));
                input.enterKey = false;
                // Backspace sells that item back for the price in column 2; the second backspace,
                // with none left, changes neither chits nor inventory.
                input.backSpaceKey = true;
                StationProcessing.Process(input);
                Assert.Equal(1000 - menu[1, 1] + menu[1, 2], GameState.chits);
                Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, menu[1, 0]));
                StationProcessing.Process(input);
                Assert.Equal(1000 - menu[1, 1] + menu[1, 2], GameState.chits);
                // Of the three shops, only the pirate shop writes a headline during these steps.
                Assert.Equal(room == GameState.ROOM_PIRATE, GameState.headline != null);
            }
        }

        [Fact]
        public void ThePirateShopOpensOnlyInALawlessOrAsteroidSystem()
        {
            // System type 0 has no pirate shop, so t leaves the player on the promenade.
            Input input = Dock();
            input.tKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_PROMENADE, GameState.room);

            // In a lawless system the same key opens the pirate shop and adds 253 to the
            // collectibles.
            input = Dock(SystemType.LAWLESS);
            input.tKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_PIRATE, GameState.room);
            Assert.Same(Constant.PIRATE_MENU, GameState.currentMenu);
            Assert.True(AttributeUtil.Contains(GameState.collectibles, 253));
        }

        [Fact]
        public void TheAddOnShopSellsEachAddOnOnceAndTheEngineColours()
        {
            Input input = Dock();
            // 100000 chits keep the price of each row from being a limit.
            GameState.chits = 100000;
            GameState.room = GameState.ROOM_ADDONS;
            // With menuChoice 0, enter buys the first add-on and stores its id from column 0 in
            // addons.
            input.enterKey = true;
            StationProcessing.Process(input);
            int afterFirst = GameState.chits;
            Assert.Equal(100000 - Constant.ADDONS_MENU[0, 1], afterFirst);
            Assert.True(AttributeUtil.Contains(GameState.addons, Constant.ADDONS_MENU[0, 0]));
            // A second buy of the same add-on is refused: the chits stay as they were and a
            // warning is set.
            StationProcessing.Process(input);
            Assert.Equal(afterFirst, GameState.chits);
            Assert.NotNull(GameState.warning);

            input.enterKey = false;
            // menuChoice is set straight to rows 2 to 4, and space on each picks an engine colour:
            // 12 when the row's id is 3, 9 when it is 4, and 10 for any other id.
            for (byte row = 2; row < 5; row++)
            {
                GameState.menuChoice = row;
                input.spaceKey = true;
                StationProcessing.Process(input);
                Assert.Equal(Constant.ADDONS_MENU[row, 0] == 3 ? 12 : Constant.ADDONS_MENU[row, 0] == 4 ? 9 : 10, GameState.engineColour);
            }
        }

        [Fact]
        public void RockBlasterSteersFiresSplitsRocksAndKeepsTheHighScore()
        {
            Input input = Dock();
            GameState.room = GameState.ROOM_ROCK_BLASTER;
            GameState.captainsLogOpen = false;
            GameState.rockBlasterHighScore = 0;
            // Space starts a round when no game is running.
            input.spaceKey = true;
            StationProcessing.Process(input);
            Assert.True(RockBlasterGameState.alive);
            input.spaceKey = false;

            // Left at x 0 wraps the ship to the play-area width and turns it to direction 3.
            RockBlasterGameState.shipX = 0;
            RockBlasterGameState.shipY = 20;
            input.leftKey = true;
            StationProcessing.Process(input);
            Assert.Equal(RockBlasterConstant.ROCK_BLASTER_PLAY_AREA_WIDTH, RockBlasterGameState.shipX);
            Assert.Equal(3, RockBlasterGameState.shipDirection);
            input.leftKey = false;
            // Up moves the ship one row up, from y 20 to y 19.
            input.upKey = true;
            StationProcessing.Process(input);
            Assert.Equal(19, RockBlasterGameState.shipY);
            input.upKey = false;

            // A big rock on the verge of splitting, straight above the ship.
            RockBlasterGameState.shipX = 40;
            RockBlasterGameState.shipY = 30;
            // The rock sits six rows above the ship at x 40, with health one above the big-rock
            // threshold, so one hit splits it.
            RockBlasterGameState.rocks[0] = new Rock(40, 24, 0, 0, 0, 0, RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD + 1);
            RockBlasterGameState.lastRock = 1;
            input.spaceKey = true;
            StationProcessing.Process(input);
            input.spaceKey = false;
            // The new bullet is the slot just before lastBullet in the 16-slot ring: with
            // lastBullet 3, (3 + 15) % 16 gives 2. Direction 0 is straight up here.
            Assert.Equal(0, RockBlasterGameState.bullets[(RockBlasterGameState.lastBullet + 15) % 16].dir);
            // Bullets move with time, so passes are 25 ms apart; the loop stops once points are
            // scored, after at most ten passes.
            for (int i = 0; i < 10 && RockBlasterGameState.points == 0; i++)
            {
                Thread.Sleep(25);
                StationProcessing.Process(input);
            }
            Assert.Equal(RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_POINTS, RockBlasterGameState.points);
            // The hit leaves the first rock at the threshold and adds a second rock at minimum
            // health in slot 1.
            Assert.Equal(RockBlasterConstant.ROCK_BLASTER_BIG_ROCK_THRESHOLD, RockBlasterGameState.rocks[0].health);
            Assert.Equal(RockBlasterConstant.ROCK_BLASTER_MINIMUM_HEALTH, RockBlasterGameState.rocks[1].health);

            // Flying into the rock ends the game; the score stays as the high score.
            RockBlasterGameState.shipY = 24;
            Thread.Sleep(25);
            StationProcessing.Process(input);
            Assert.False(RockBlasterGameState.alive);
            Assert.Equal(100, GameState.rockBlasterHighScore);
            // Space after the crash starts a new round: the points go back to 0 while the high
            // score of 100 stays.
            input.spaceKey = true;
            StationProcessing.Process(input);
            Assert.Equal(0, RockBlasterGameState.points);
            Assert.Equal(100, GameState.rockBlasterHighScore);

            input.spaceKey = false;
            // In Rock Blaster, l goes back to the bar.
            input.lKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_BAR, GameState.room);
        }

        [Fact]
        public void AnEdgeLineOfThePromenadeEndsAtItsSecondNode()
        {
            // Two nodes 10 ahead of the camera and 2 to either side project to about columns 31
            // and 89.
            new Game(120, 60);
            // The station map that the new Game builds is saved here and put back after drawing,
            // so later tests see it again.
            Map3D station = GameState.currentMap;
            // A test map with two nodes joined by one line replaces it.
            GameState.currentMap = new Map3D(2, 0, 1, false, true);
            GameState.currentMap.AddNode(-0.5, 0, 2.5);
            GameState.currentMap.AddNode(0.5, 0, 2.5);
            GameState.currentMap.AddLine(true, 0, 1, 7, 8);
            // Dispose runs after the map is built, to put the camera at the origin facing yaw 0
            // before drawing.
            Dispose();
            // A new 120 x 60 screen starts blank, so any character other than a space in a column
            // comes from this drawing.
            GeneralDrawUtil.CreateScreen(120, 60);
            StationRendering.Draw3D();
            GameState.currentMap = station;

            // Reports whether any row in column x holds a character other than a space.
            bool Drawn(int x)
            {
                for (int y = 0; y < GameState.screenHeight; y++)
                {
                    if (GeneralDrawUtil.screen[x, y].Character != ' ') return true;
                }
                return false;
            }
            // Column 60 lies between the two projected ends and is drawn; column 100 lies past the
            // second node at about 89 and stays blank, so the line stops there.
            Assert.True(Drawn(60));
            Assert.False(Drawn(100));
        }

        /// <summary>
        /// Each card goes into the first slots of a hand of MAX_HAND, is added to the dealt cards
        /// after lastCard, and has its face marked as in play. ResetSpacejack must run first so
        /// that the cards array exists.
        /// </summary>
        private static Card[] Hand(params byte[] faces)
        {
            Card[] hand = new Card[SpacejackConstant.MAX_HAND];
            for (int i = 0; i < faces.Length; i++)
            {
                // All cards take the same position, 60 by 24.
                hand[i] = new Card(faces[i], false, 60, 24, 60, 24, false);
                SpacejackGameState.cards[SpacejackGameState.lastCard++] = hand[i];
                SpacejackGameState.cardsInPlay[faces[i]] = true;
            }
            return hand;
        }

        /// <summary>
        /// A table in OTHER_PLAYERS_DRAW holding the given faces; one pass takes it to BET when no
        /// bot draws.
        /// </summary>
        private Input Table(byte[] bottom, byte[] left, byte[] top, byte[] right)
        {
            // The bottom hand's lastCard is left as ResetSpacejack set it, while each bot's count
            // is the number of faces given. The single pass at the end runs the bots' draw step.
            Input input = Dock();
            GameState.room = GameState.ROOM_SPACEJACK;
            MiniGameUtil.ResetSpacejack();
            SpacejackGameState.playerBottomHand = Hand(bottom);
            SpacejackGameState.playerLeftHand = Hand(left);
            SpacejackGameState.playerTopHand = Hand(top);
            SpacejackGameState.playerRightHand = Hand(right);
            SpacejackGameState.playerLeftLastCard = (byte)left.Length;
            SpacejackGameState.playerTopLastCard = (byte)top.Length;
            SpacejackGameState.playerRightLastCard = (byte)right.Length;
            SpacejackGameState.mode = SpacejackConstant.OTHER_PLAYERS_DRAW;
            StationProcessing.Process(input);
            return input;
        }

        /// <summary>
        /// Runs one pass with the halt lifted, as if its second had passed.
        /// </summary>
        private static void Pass(Input input)
        {
            SpacejackGameState.halt = false;
            StationProcessing.Process(input);
        }

        /// <summary>
        /// Raises the bottom player's bet to 2 and places it.
        /// </summary>
        private static void BetTwo(Input input)
        {
            // Up held over two passes adds 1 to the bet each time, taking it from 0 to 2; p then
            // places it, which takes 1000 chits down to 998.
            input.upKey = true;
            Pass(input);
            Pass(input);
            input.upKey = false;
            input.pKey = true;
            Pass(input);
            input.pKey = false;
        }

        [Fact]
        public void SpacejackDealsTwoCardsEachThenTheBottomPlayerDraws()
        {
            // Dealing from a reset table without the Table helper goes through the real timed
            // deal.
            Input input = Dock();
            GameState.room = GameState.ROOM_SPACEJACK;
            MiniGameUtil.ResetSpacejack();
            input.dKey = true;
            StationProcessing.Process(input);
            input.dKey = false;
            Assert.Equal(SpacejackConstant.DEAL, SpacejackGameState.mode);
            // Cards are dealt on a timer, so passes are 70 ms apart; the loop stops when the mode
            // leaves DEAL, after at most 40 passes.
            for (int i = 0; i < 40 && SpacejackGameState.mode == SpacejackConstant.DEAL; i++)
            {
                Thread.Sleep(70);
                StationProcessing.Process(input);
            }
            Assert.Equal(SpacejackConstant.DRAW, SpacejackGameState.mode);
            // Eight cards are two for each of the four players; the bottom player's second card is
            // shown and the right bot's is hidden.
            Assert.Equal(8, SpacejackGameState.lastCard);
            Assert.Equal(2, SpacejackGameState.playerBottomLastCard);
            Assert.True(SpacejackGameState.playerBottomHand[1].shown);
            Assert.False(SpacejackGameState.playerRightHand[1].shown);

            // d draws a third card for the bottom player, and t ends its draw, which hands over to
            // the bots.
            input.dKey = true;
            StationProcessing.Process(input);
            Assert.Equal(3, SpacejackGameState.playerBottomLastCard);
            input.dKey = false;
            input.tKey = true;
            StationProcessing.Process(input);
            Assert.Equal(SpacejackConstant.OTHER_PLAYERS_DRAW, SpacejackGameState.mode);
        }

        [Fact]
        public void BotsDrawUpToTheirComfortZone()
        {
            // Left holds 2 + 3 and draws until it has 11 or more; top and right hold 20.
            Input input = Table(new byte[] { 0, 12 }, new byte[] { 1, 2 }, new byte[] { 9, 10 }, new byte[] { 22, 24 });
            // With 2 + 3 = 5, the left bot has drawn at least one card during Table's pass and
            // stops once its closest total reaches 11 or more.
            Assert.True(SpacejackGameState.playerLeftLastCard > 2);
            Assert.True(MiniGameUtil.GetClosestTotal(MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerLeftHand), 21) >= 11);
            // A bot that drew needs one more pass to reach BET; the top and right bots, on 20,
            // kept two cards.
            Pass(input);
            Assert.Equal(SpacejackConstant.BET, SpacejackGameState.mode);
            Assert.Equal(2, SpacejackGameState.playerTopLastCard);
            Assert.Equal(2, SpacejackGameState.playerRightLastCard);
        }

        [Fact]
        public void ABetWinsThePotWhenEveryBotFolds()
        {
            // Bottom 21; left 17, top 16 and right 15 are each just too low to bet.
            Input input = Table(new byte[] { 0, 12 }, new byte[] { 9, 19 }, new byte[] { 22, 18 }, new byte[] { 24, 17 });
            Assert.Equal(SpacejackConstant.BET, SpacejackGameState.mode);
            BetTwo(input);
            Assert.Equal(998, GameState.chits);
            Assert.Equal(2, SpacejackGameState.pot);
            // Each of the three passes gives one bot its turn to bet, and each of them folds.
            Pass(input);
            Pass(input);
            Pass(input);
            Assert.True(SpacejackGameState.playerLeftFold && SpacejackGameState.playerTopFold && SpacejackGameState.playerRightFold);
            Assert.Equal(SpacejackConstant.REVEAL, SpacejackGameState.mode);
            // Two passes in REVEAL settle the hand: the bottom player wins, the pot of 2 goes back
            // and the chits return to 1000.
            Pass(input);
            Pass(input);
            Assert.Equal(SpacejackConstant.BOTTOM_PLAYER, SpacejackGameState.playerWon);
            Assert.Equal(1000, GameState.chits);
            Assert.Equal(0, SpacejackGameState.pot);
            // p after the reveal ends the game.
            input.pKey = true;
            Pass(input);
            Assert.Equal(SpacejackConstant.END, SpacejackGameState.mode);
        }

        [Fact]
        public void ALowerHandLosesTheBetToABot()
        {
            // Left bets on 20 and the others fold; the bottom player holds 5 and folds if left
            // raises.
            Input input = Table(new byte[] { 1, 2 }, new byte[] { 9, 10 }, new byte[] { 22, 18 }, new byte[] { 24, 17 });
            BetTwo(input);
            // f is pressed only when it is the bottom player's turn, so the bottom player folds
            // when the bet comes back to it; six passes bound the loop.
            for (int i = 0; i < 6 && SpacejackGameState.mode == SpacejackConstant.BET; i++)
            {
                input.fKey = SpacejackGameState.playerBetting == SpacejackConstant.BOTTOM_PLAYER;
                Pass(input);
            }
            input.fKey = false;
            Assert.Equal(SpacejackConstant.REVEAL, SpacejackGameState.mode);
            Pass(input);
            Assert.Equal(SpacejackConstant.LEFT_PLAYER, SpacejackGameState.playerWon);
            // The left bot takes the pot, so the 2 chits bet stay lost.
            Assert.Equal(998, GameState.chits);
            // l from the table goes back to the bar.
            input.lKey = true;
            StationProcessing.Process(input);
            Assert.Equal(GameState.ROOM_BAR, GameState.room);
        }

        [Fact]
        public void ABustedHandThatStaysInLosesToALowerLiveOne()
        {
            // The bottom player holds 10 + 10 + 5 = 25 and calls every bet; left bets on 20.
            Input input = Table(new byte[] { 35, 48, 4 }, new byte[] { 9, 10 }, new byte[] { 22, 18 }, new byte[] { 24, 17 });
            // p is held only on the bottom player's turns, so it calls each bet; eight passes
            // bound the loop.
            for (int i = 0; i < 8 && SpacejackGameState.mode == SpacejackConstant.BET; i++)
            {
                input.pKey = SpacejackGameState.playerBetting == SpacejackConstant.BOTTOM_PLAYER;
                Pass(input);
            }
            input.pKey = false;
            Assert.False(SpacejackGameState.playerBottomFold);
            Assert.Equal(SpacejackConstant.REVEAL, SpacejackGameState.mode);
            Pass(input);
            Assert.Equal(SpacejackConstant.LEFT_PLAYER, SpacejackGameState.playerWon);
        }

        [Fact]
        public void TotalsCountEachAceAsOneOrEleven()
        {
            MiniGameUtil.ResetSpacejack();
            // Face 0 and face 13 are aces and face 12 counts 10, so the totals are 1 + 1 + 10 =
            // 12, then 22 with one ace as 11, then 32 with both. Face 8 counts 9 and face 23
            // counts 10, giving only 19.
            Assert.Equal(new[] { 12, 22, 32 }, MiniGameUtil.GetTotalsWithAces(Hand(0, 13, 12)));
            Assert.Equal(new[] { 19 }, MiniGameUtil.GetTotalsWithAces(Hand(8, 23)));
            // The lowest total is the smallest entry, wherever it sits in the array.
            Assert.Equal(2, MiniGameUtil.GetLowestTotal(new[] { 12, 2, 22 }));
        }

        [Fact]
        public void TheClosestTotalIsTheHighestUnderTheGoalAndABustedBotFolds()
        {
            // The closest total is the highest one that does not go over 21, so 12 beats 22 and
            // 32. When every total is over 21, as with 22 and 32, the lowest one, 22, is returned.
            Assert.Equal(12, MiniGameUtil.GetClosestTotal(new[] { 12, 22, 32 }, 21));
            Assert.Equal(21, MiniGameUtil.GetClosestTotal(new[] { 11, 21 }, 21));
            Assert.Equal(22, MiniGameUtil.GetClosestTotal(new[] { 22, 32 }, 21));

            // Right holds 10 + 2 + king = 22: it draws no more, then folds and shows its hand.
            Input input = Table(new byte[] { 0, 12 }, new byte[] { 9, 19 }, new byte[] { 22, 18 }, new byte[] { 35, 1, 25 });
            // Three cards means the right bot drew none during Table's pass.
            Assert.Equal(3, SpacejackGameState.playerRightLastCard);
            Assert.Equal(SpacejackConstant.BET, SpacejackGameState.mode);
            BetTwo(input);
            Pass(input);
            Pass(input);
            Pass(input);
            Assert.True(SpacejackGameState.playerRightFold);
            // The fold shows the right bot's cards, starting with its first.
            Assert.True(SpacejackGameState.playerRightHand[0].shown);
        }

        [Fact]
        public void APurchaseWithoutEnoughChitsIsRefused()
        {
            Input input = Dock();
            GameState.room = GameState.ROOM_SCRAP;
            GameState.currentMenu = Constant.SCRAP_MENU;
            // One chit short of the first row's price.
            GameState.chits = Constant.SCRAP_MENU[0, 1] - 1;
            input.enterKey = true;
            StationProcessing.Process(input);
            Assert.Equal(Constant.SCRAP_MENU[0, 1] - 1, GameState.chits);
            Assert.False(InventoryUtil.Contains(GameState.inventory, Constant.SCRAP_MENU[0, 0]));
            // The refused buy leaves the chits and inventory unchanged and sets the warning to the
            // noFunds text.
            Assert.Equal(GameState.text.GetText("noFunds"), GameState.warning);
        }
    }
}
