/*
 * Drives BodyProcessing one frame at a time on a hand-built moon to check movement, tile reading,
 * building, mining, power, road supply, docking and leaving orbit. Each test starts from the
 * constructor's fresh GameState and moon, and Dispose puts the shared static fields back, since
 * GameState outlives every test. The moon's map stacks two layers: rows 0 to 31 are the ground and
 * rows 32 to 63 the structures, so the cell under the ship at row r has its building at row r +
 * 32. Press holds one key for a single Process call, and MoveOver and Column convert between a map
 * column and the ship's position.
 */
using System;
using System.Threading;
using Startron;
using Xunit;

namespace Startron.Tests
{
    public class BodyTests : IDisposable
    {
        private readonly Input input = new Input();
        private readonly Entity moon;

        /// <summary>
        /// Lands on a moon (type 2, 128 by 32 ground of plain 11 and an empty structure layer) at
        /// entity 1 of a one-system cosmos, over column 10, row 16.
        /// </summary>
        public BodyTests()
        {
            new Game(120, 60);
            InitialisationUtil.ResetSettings();
            // 128 wide and 64 high: the top half is ground of tile 11, the bottom half the
            // structure layer of tile 15, which the tests treat as empty.
            moon = new Entity { type = 2, name = "Moon", width = 128, height = 64, map = new byte[128, 64] };
            for (int x = 0; x < 128; x++)
            {
                for (int y = 0; y < 64; y++)
                {
                    moon.map[x, y] = y < 32 ? (byte)11 : (byte)15;
                }
            }
            // Slot 0 stays null so the moon is not entity 0, the index where
            // UOpensTheBuildMenuButNotOnTheHomePlanet shows the build menu stays shut.
            GameState.systems = new[] { new System { name = "Home", entities = new[] { null, moon } } };
            GameState.systemCount = 1;
            GameState.inSystem = 0;
            GameState.inEntity = 1;
            GameState.location = GameState.ORBITING;
            GameState.perspective = 0;
            GameState.keyLock = false;
            GameState.captainsLogOpen = false;
            GameState.buildMenuOpen = false;
            GameState.buildChoice = 0;
            GameState.mineTick = 0;
            GameState.supplyTicks = 0;
            // A fresh 32-row inventory, so resources left by an earlier test can't pay for a build
            // here.
            GameState.inventory = new short[32, 2];
            GameState.poweredMineFlag = GameState.poweredRefineryFlag = GameState.poweredYardFlag = false;
            MoveOver(10, 16);
        }

        public void Dispose()
        {
            GameState.location = 0;
            GameState.inEntity = -1;
            GameState.perspective = 0;
            GameState.buildMenuOpen = false;
            GameState.mineTick = 0;
            GameState.inventory = new short[32, 2];
            GameState.poweredMineFlag = false;
            GameState.storyPoint = 0;
            GameState.bodyPosX = GameState.bodyPosY = 0;
            GameState.flipSide = false;
        }

        /// <summary>
        /// The column is split into a side and an offset from -64 to -1, with flipSide marking
        /// columns 64 to 127. Column 10 gives flipSide false and bodyPosX 10 - 64 = -54; column 70
        /// gives true and 70 - 64 - 64 = -58. Row 16 is bodyPosY 0 and row 0 is -16.
        /// </summary>
        private static void MoveOver(int column, int row)
        {
            GameState.flipSide = column >= 64;
            GameState.bodyPosX = column - 64 - (GameState.flipSide ? 64 : 0);
            GameState.bodyPosY = row - 16;
        }

        /// <summary>
        /// The key is set for exactly one Process call and cleared afterwards, as a key held for
        /// one frame.
        /// </summary>
        private void Press(ref bool key)
        {
            key = true;
            BodyProcessing.Process(input);
            key = false;
        }

        /// <summary>
        /// Inverse of MoveOver: 64 - 54 = 10, and 64 - 58 + 64 = 70.
        /// </summary>
        private static int Column()
        {
            return 64 + GameState.bodyPosX + (GameState.flipSide ? 64 : 0);
        }

        [Fact]
        public void ArrowsMoveTheShipAndStopAtTheTopEdge()
        {
            // Right from column 10 reaches 11 with direction 1; up at row 0 leaves bodyPosY at
            // -16, so the ship stops at the edge but still turns to direction 0.
            Press(ref input.rightKey);
            Assert.Equal(11, Column());
            Assert.Equal(1, GameState.shipDirection);
            MoveOver(11, 0);
            Press(ref input.upKey);
            Assert.Equal(-16, GameState.bodyPosY);
            Assert.Equal(0, GameState.shipDirection);
        }

        [Fact]
        public void TheTilesUnderTheShipAreRead()
        {
            // The ground tile at row 16 and the structure tile 32 rows further on, at 48, are the
            // two tiles under the ship.
            moon.map[10, 16] = 9;
            moon.map[10, 48] = 103;
            BodyProcessing.Process(input);
            Assert.Equal(9, GameState.levelGround);
            Assert.Equal(103, GameState.levelAir);
        }

        [Fact]
        public void UOpensTheBuildMenuButNotOnTheHomePlanet()
        {
            Press(ref input.uKey);
            Assert.True(GameState.buildMenuOpen);
            // Up from choice 0 wraps round to the last entry of the menu.
            Press(ref input.upKey);
            Assert.Equal(Constant.BUILD_MENU.Length - 1, GameState.buildChoice);
            // A second U closes the menu, so the check below starts from a closed menu.
            Press(ref input.uKey);
            GameState.systems[0].entities = new[] { moon };
            GameState.inEntity = 0;
            Press(ref input.uKey);
            Assert.False(GameState.buildMenuOpen);
        }

        [Fact]
        public void EnterBuildsTheMineTakingItsResources()
        {
            // Entry 3 of the build menu is the mine; each resource it lists is given in exactly
            // its amount, so a build that takes them all leaves 0.
            BuildTemplate mine = Constant.BUILD_MENU[3];
            for (int i = 0; i < mine.resources.GetLength(0); i++)
            {
                InventoryUtil.Give(GameState.inventory, mine.resources[i, 0], mine.resources[i, 1]);
            }
            GameState.buildMenuOpen = true;
            GameState.buildChoice = 3;
            Press(ref input.enterKey);
            Assert.Equal(105, moon.map[10, 48]);
            Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, mine.resources[0, 0]));

            // A refinery beside it stands on the structure layer too, where stage 4 of the story
            // finds it.
            GameState.buildUnlimited = true;
            // No resources are given for the refinery, so this build relies on buildUnlimited.
            GameState.buildChoice = 4;
            GameState.storyPoint = 4;
            MoveOver(11, 16);
            Press(ref input.enterKey);
            StoryProcessing.Process();
            Assert.Equal(5, GameState.storyPoint);
        }

        [Fact]
        public void BuildingWithoutTheResourcesFailsAndTakesNothing()
        {
            // Two of item 133 are not enough for the mine, so Enter neither places tile 105 nor
            // takes the two.
            InventoryUtil.Give(GameState.inventory, 133, 2);
            GameState.buildMenuOpen = true;
            GameState.buildChoice = 3;
            Press(ref input.enterKey);
            Assert.Equal(15, moon.map[10, 48]);
            Assert.Equal(2, InventoryUtil.GetAmount(GameState.inventory, 133));
        }

        [Fact]
        public void TDeconstructsTheBuildingThenTheWireBelow()
        {
            // A building on the structure row over a wire on the ground row: the first T removes
            // only the building, the second the wire, which leaves plain ground 11.
            moon.map[10, 48] = 105;
            moon.map[10, 16] = 196;
            Press(ref input.tKey);
            Assert.Equal(15, moon.map[10, 48]);
            Assert.Equal(196, moon.map[10, 16]);
            Press(ref input.tKey);
            Assert.Equal(11, moon.map[10, 16]);
        }

        [Fact]
        public void LCollectsTheItemLyingThere()
        {
            // Tile 136 on the structure row is an item lying there; L moves one into the inventory
            // and empties the cell to 15.
            moon.map[10, 48] = 136;
            Press(ref input.lKey);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 136));
            Assert.Equal(15, moon.map[10, 48]);
        }

        [Fact]
        public void NMinesTheDepositAfterTheCountdown()
        {
            // Deposit 6 on the ground row. N starts a countdown in mineTick, which the loop polls
            // for at most 40 frames of 100 ms, about 4 seconds, before the yield of one item 133
            // is checked.
            moon.map[10, 16] = 6;
            Press(ref input.nKey);
            Assert.True(GameState.mineTick > 0);
            for (int i = 0; i < 40 && GameState.mineTick > 0; i++)
            {
                Thread.Sleep(100);
                BodyProcessing.Process(input);
            }
            Assert.Equal(0, GameState.mineTick);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 133));
        }

        [Fact]
        public void OZoomsOutRecordingWhenTheBodyWasLeft()
        {
            // absentTime takes the clock value at the moment the ship leaves, here 42.
            GameState.cosmosClock = 42;
            GameState.cosmosTick = 10;
            Press(ref input.oKey);
            Assert.Equal(GameState.AT, GameState.location);
            Assert.Equal(42, moon.absentTime);
            // In space the bridge shows no tile under the ship.
            Assert.Equal(0, GameState.levelGround);
        }

        [Fact]
        public void KDocksOnTheDockTile()
        {
            // Tile 104 on the ground row is the dock; docking switches to the station view and
            // puts the player on the promenade even though the room was the bar.
            moon.map[10, 16] = 104;
            GameState.room = GameState.ROOM_BAR;
            Press(ref input.kKey);
            Assert.Equal(GameState.STATION, GameState.perspective);
            Assert.Equal(GameState.ROOM_PROMENADE, GameState.room);
            GameState.perspective = 0;
        }

        [Fact]
        public void TheClockTicksOnTheBody()
        {
            // With cosmosTick at 0 and 60 ms elapsed, one Process call moves the clock on by one,
            // from 5 to 6.
            GameState.cosmosClock = 5;
            GameState.cosmosTick = 0;
            Thread.Sleep(60);
            BodyProcessing.Process(input);
            Assert.Equal(6, GameState.cosmosClock);
        }

        [Fact]
        public void AWireJoinedToAPanelPowersTheMineAndOneCutOffIsNot()
        {
            // A panel (110) at column 20, wire through columns 21 to 23 and a mine (105) at 24
            // form one line; a second wire at 30 beside a mine at 31 has no panel.
            moon.map[20, 48] = 110;
            moon.map[21, 16] = moon.map[22, 16] = moon.map[23, 16] = 196;
            moon.map[24, 48] = 105;
            moon.map[30, 16] = 196;
            moon.map[31, 48] = 105;
            BodyProcessing.Process(input);
            // The level falls by one per wire tile away from the panel, 203 at column 21 to 201 at
            // column 23, while the unjoined wire stays unpowered at 196.
            Assert.Equal(203, moon.map[21, 16]);
            Assert.Equal(201, moon.map[23, 16]);
            Assert.Equal(196, moon.map[30, 16]);
            Assert.True(GameState.poweredMineFlag);
            Assert.Equal(10, moon.ratingProduction);

            // Cutting the middle wire with T, where no building stands over it, and giving eight
            // frames leaves column 23 unpowered and production back at 0.
            MoveOver(22, 16);
            Press(ref input.tKey);
            for (int i = 0; i < 8; i++)
            {
                BodyProcessing.Process(input);
            }
            Assert.Equal(196, moon.map[23, 16]);
            Assert.Equal(0, moon.ratingProduction);
        }

        [Fact]
        public void RoadsCarrySupplyFromAColonyOnlyWhileSupplyTicksLast()
        {
            // A colony (121) at column 40 with a road beside it at 41. With supplyTicks 0 the road
            // stays 184 though tourism still rates 10; with 8 ticks it reads 191, the top of the
            // supplied range 185 to 191 that TileUtil.ClearSupply resets.
            moon.map[40, 48] = 121;
            moon.map[41, 16] = 184;
            BodyProcessing.Process(input);
            Assert.Equal(184, moon.map[41, 16]);
            Assert.Equal(10, moon.ratingTourism);

            GameState.supplyTicks = 8;
            BodyProcessing.Process(input);
            Assert.Equal(191, moon.map[41, 16]);
        }

        [Fact]
        public void TheSidewaysWrapKeepsTheColumnUnderTheShipContinuous()
        {
            // From column 60 the ship moves right 137 times, to column 197, crossing 64 into the
            // flip side and 128 back round to 0; 197 % 128 = 69, and left from there gives 68.
            MoveOver(60, 16);
            for (int column = 61; column < 128 + 70; column++)
            {
                Press(ref input.rightKey);
                Assert.Equal(column % 128, Column());
                Assert.Equal(Column() >= 64, GameState.flipSide);
                Assert.InRange(GameState.bodyPosX, -64, -1);
            }
            Press(ref input.leftKey);
            Assert.Equal(68, Column());
        }
    }
}
