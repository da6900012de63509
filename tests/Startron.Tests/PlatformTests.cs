/*
 * Exercises the layer between the console and the game: how Input turns queued keys into per-frame
 * flags, how the menu, credits and intro react to them, how drawing fills the screen buffer, and
 * how Render and the terminal setup write escape codes. One Game is made in the static constructor
 * with English text, while each test rebuilds a 120 by 60 screen and clears keyLock and the log
 * flag. Tests that change shared state, such as Console.Out, Resource.introSlides or
 * WriteUtil.saveThread, put it back at the end. The last tests run the built game in a small
 * pseudo terminal and check the angle and save helpers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Startron;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// The platform layer: keys, the screen buffer, the terminal and the program helpers.
    /// </summary>
    public class PlatformTests
    {
        private static readonly Game game;

        /// <summary>
        /// Static, so the game and language are set up once for the class rather than for every
        /// test.
        /// </summary>
        static PlatformTests()
        {
            InitialisationUtil.SwitchLanguage("en");
            game = new Game(120, 60);
        }

        public PlatformTests()
        {
            GeneralDrawUtil.CreateScreen(120, 60);
            GameState.keyLock = false;
            GameState.captainsLogOpen = false;
        }

        /// <summary>
        /// Builds a key press with shift and alt off; control is set only for the Ctrl+C case.
        /// </summary>
        private static ConsoleKeyInfo Key(char c, ConsoleKey key = ConsoleKey.None, bool control = false)
        {
            return new ConsoleKeyInfo(c, key, false, false, control);
        }

        /// <summary>
        /// Reads the characters of one screen row into a string, for checks on drawn text.
        /// </summary>
        private static string Row(int y)
        {
            char[] row = new char[GeneralDrawUtil.screenWidth];
            for (int x = 0; x < row.Length; x++)
            {
                row[x] = GeneralDrawUtil.screen[x, y].Character;
            }
            return new string(row);
        }

        [Fact]
        public void AKeyActsForOneFrameAndLocksTheNextFramesToggles()
        {
            Input input = new Input();
            GameState.mode = MenuState.MENU;
            bool itemMode = GameState.itemMode;

            // AddKey only queues the key; Reset moves it into the flags for the coming frame.
            input.AddKey(Key('i', ConsoleKey.I));
            input.Reset();
            Assert.True(input.iKey);
            game.Process(input);
            Assert.Equal(!itemMode, GameState.itemMode);
            Assert.True(GameState.keyLock);
            Assert.False(input.iKey);

            // Autorepeat of the held key: the flag is set again, but the toggle is blocked.
            input.AddKey(Key('i', ConsoleKey.I));
            input.Reset();
            game.Process(input);
            Assert.Equal(!itemMode, GameState.itemMode);

            // The shared settings are put back, so other tests see the original item mode and no
            // lock.
            GameState.itemMode = itemMode;
            GameState.message = null;
            GameState.keyLock = false;
        }

        [Fact]
        public void ABurstOfOneKeyActsOnceAFrame()
        {
            Input input = new Input();
            // Two rights then G: the second right waits a frame because right is already set, and
            // G, queued behind it, waits too. The second frame has right and G, the third nothing
            // and no lock.
            input.AddKey(Key('\0', ConsoleKey.RightArrow));
            input.AddKey(Key('\0', ConsoleKey.RightArrow));
            input.AddKey(Key('g', ConsoleKey.G));

            input.Reset();
            Assert.True(input.rightKey);
            Assert.False(input.gKey);
            input.Reset();
            Assert.True(input.rightKey && input.gKey);
            input.Reset();
            Assert.False(input.GetKeyLock());
        }

        [Fact]
        public void AnyKeyEndsTheCreditsButCtrlCIsNotTheCKey()
        {
            Input input = new Input();
            GameState.mode = MenuState.CREDITS;

            // Character 3 with Control is Ctrl+C; it does not set cKey, yet it still counts as a
            // key that ends the credits within the two frames given.
            input.AddKey(Key((char)3, ConsoleKey.C, true));
            input.Reset();
            Assert.False(input.cKey);
            game.Process(input);
            game.Process(input);
            Assert.Equal(MenuState.MENU, GameState.mode);
            GameState.keyLock = false;
        }

        [Fact]
        public void TheIntroEndsOnTheMenuOnAKeyOrAfterItsLastSlide()
        {
            Input input = new Input();
            GameState.mode = MenuState.INTRO;
            GameState.introSlide = 0;
            // Any key leaves the intro; two frames are given for it to reach the menu.
            input.AddKey(Key('x', ConsoleKey.X));
            input.Reset();
            game.Process(input);
            game.Process(input);
            Assert.Equal(MenuState.MENU, GameState.mode);

            // With no key, the second-to-last slide gives way to the last, which shows for its
            // time of 3 frames (made short here) and then gives way to the menu.
            int last = Resource.introSlides.Length - 1;
            short before = Resource.introSlides[last - 1].displayFor, shown = Resource.introSlides[last].displayFor;
            Resource.introSlides[last - 1].displayFor = Resource.introSlides[last].displayFor = 3;
            GameState.mode = MenuState.INTRO;
            GameState.introSlide = (byte)(last - 1);
            int frames = 0;
            // At most 40 frames of 100 ms, ending as soon as the menu shows. frames counts the
            // frames spent on the last slide, and the range 4 to 8 leaves room for timing around
            // its 3.
            for (int i = 0; i < 40 && GameState.mode == MenuState.INTRO; i++)
            {
                Thread.Sleep(100);
                game.Process(input);
                if (GameState.introSlide == last)
                {
                    frames++;
                }
            }
            // Restored before the asserts, so a failing assert still leaves the shared slides
            // unchanged.
            Resource.introSlides[last - 1].displayFor = before;
            Resource.introSlides[last].displayFor = shown;
            Assert.Equal(MenuState.MENU, GameState.mode);
            Assert.Equal(last + 1, GameState.introSlide);
            Assert.InRange(frames, 4, 8);
        }

        [Fact]
        public void EscapeOnTheMenuEndsTheProgram()
        {
            Input input = new Input();
            GameState.mode = MenuState.MENU;

            // Escape on the menu sets mode 0, which ends the program.
            input.AddKey(Key((char)27, ConsoleKey.Escape));
            input.Reset();
            game.Process(input);
            Assert.Equal(0, GameState.mode);
            GameState.mode = MenuState.MENU;
            GameState.keyLock = false;
        }

        [Fact]
        public void TypedTextReachesTheLogOnlyWhileItIsOpen()
        {
            Input input = new Input();
            GameState.mode = MenuState.GAME;
            GameState.typedString = "";

            // The keys after ` wait a frame, so they land in the log that ` opens.
            input.AddKey(Key('`'));
            foreach (char c in "hiq")
            {
                // ConsoleKey.A plus the letter's offset gives each letter's key: h is A + 7.
                input.AddKey(Key(c, ConsoleKey.A + (c - 'a')));
            }
            // Character 127 with Backspace removes the q again, leaving hi.
            input.AddKey(Key((char)127, ConsoleKey.Backspace));
            input.Reset();
            Assert.True(input.gravKey);
            // Opening the log between frames, as ` would, sends the waiting keys to typedString
            // instead of to the key flags.
            GameState.captainsLogOpen = true;
            input.Reset();
            Assert.Equal("hi", GameState.typedString);
            // Keys typed into the log set no flags and no lock.
            Assert.False(input.qKey || input.backSpaceKey || input.GetKeyLock());

            GameState.captainsLogOpen = false;
            // With the log shut, h is a key again and the typed text is left as it was.
            input.AddKey(Key('h', ConsoleKey.H));
            input.Reset();
            Assert.Equal("hi", GameState.typedString);
            Assert.True(input.hKey);

            GameState.typedString = "";
            GameState.mode = MenuState.MENU;
        }

        [Fact]
        public void TheCreditsBoxIsClippedAtTheScreenEdge()
        {
            short position2 = GameState.creditsPosition2;
            GameState.creditsPosition2 = -5;

            CreditsRendering.Draw();
            // The box covers columns -12..2, so only 0..2 are on the screen.
            Assert.Equal(9, GeneralDrawUtil.screen[2, GameState.midScreenY].BackColour);
            // Column 3 keeps the background 0 that CreateScreen left.
            Assert.Equal(0, GeneralDrawUtil.screen[3, GameState.midScreenY].BackColour);

            GameState.creditsPosition2 = position2;
        }

        [Fact]
        public void ButtonsKeepTheirTextRowAboveTheScreenAndRightTextEndsAtX()
        {
            // Placed at row -1 and column 10: its text row is row 0 with the text from column 12,
            // and its background starts at 10, leaving column 9 at 0.
            GeneralDrawUtil.DrawButton("incoming", 1, 10, -1, 2);
            Assert.Equal("incoming", Row(0).Substring(12, 8));
            Assert.Equal(1, GeneralDrawUtil.screen[10, 0].BackColour);
            Assert.Equal(0, GeneralDrawUtil.screen[9, 0].BackColour);

            // Right-aligned at 119, the last column of the 120-wide screen, so the text fills 117
            // to 119.
            GeneralDrawUtil.DrawRightText("abc", 119, 5);
            Assert.EndsWith("abc", Row(5));

            // <br/> splits the text onto consecutive rows, here 7 and 8.
            GeneralDrawUtil.DrawMultilineText("one<br/>two", 0, 7);
            Assert.StartsWith("one", Row(7));
            Assert.StartsWith("two", Row(8));
        }

        [Fact]
        public void RenderSendsOnlyTheCellsThatChanged()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Output goes to a StringWriter so the escape codes can be read back; finally restores
            // the console even when an assert fails.
            Console.SetOut(output);
            try
            {
                GeneralDrawUtil.Render();
                // \x1b[2J clears the terminal: the first render sends the whole screen.
                Assert.Contains("\x1b[2J", output.ToString());
                output.GetStringBuilder().Clear();

                GeneralDrawUtil.Render();
                // Nothing changed since the last render, so nothing is written.
                Assert.Equal("", output.ToString());

                GeneralDrawUtil.DrawCharacter(4, 0, 'X', 5, 2);
                GeneralDrawUtil.Render();
                // Only the one changed cell goes out: a cursor move, its colour pair, then the
                // character.
                Assert.Equal("\x1b[3;6H\x1b[31;40mX", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void TheTerminalIsSetUpAndGivenBack()
        {
            // One column and one row fit whatever size the test host reads.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // \x1b[?1049h switches the terminal to its alternate screen, and End switches back
                // with \x1b[?1049l as the last thing written, giving the earlier screen back.
                LinuxConsole.SetupConsole(1, 1);
                Assert.Contains("\x1b[?1049h", output.ToString());
                LinuxConsole.End();
                Assert.EndsWith("\x1b[?1049l", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ATerminalTooSmallEvenSquishedEndsTheGameSayingWhatItNeeds()
        {
            // The game runs in a 100 by 40 pseudo terminal: it tries 60 rows, then 50, then ends.
            ProcessStartInfo start = new ProcessStartInfo("script", new[] { "-qec", "stty cols 100 rows 40; exec \"" + Environment.ProcessPath + "\" Startron.dll", "/dev/null" });
            // script runs the game under a pseudo terminal that stty sizes to 100 by 40;
            // Environment.ProcessPath, the running test process's executable, is given
            // Startron.dll from the output folder.
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardInput = start.RedirectStandardOutput = true;
            using (Process game = Process.Start(start))
            {
                // Output is read asynchronously before the wait, so a full pipe can't stall the
                // game while the test waits on it.
                Task<string> output = game.StandardOutput.ReadToEndAsync();
                bool ended = game.WaitForExit(30000);
                if (!ended)
                {
                    // A game still running after 30 seconds is killed along with its child
                    // processes before the assert fails.
                    game.Kill(true);
                }
                Assert.True(ended);
                Assert.Contains("The terminal is 100x40; 120x50 is needed.", output.Result);
            }
        }

        [Fact]
        public void TheShipArrowPointsAtItsTarget()
        {
            // A target to the right is a heading of 90; just left of straight up rounds to 12,
            // which is up again.
            Assert.Equal(90, ProgramUtil.ATanFull(-10, 0), 6);
            // 90 + 15 = 105 and 105 / 30 = 3, the right arrow; adding 15 before dividing rounds a
            // heading to the nearest of 12 sectors of 30 degrees.
            Assert.Equal('→', GeneralDrawUtil.GetArrow12((byte)((ProgramUtil.ATanFull(-10, 0) + 15) / 30)));
            Assert.Equal('↑', GeneralDrawUtil.GetArrow12((byte)((ProgramUtil.ATanFull(1, -10) + 15) / 30)));
            // -30 wraps to 330 and 725.5 loses 720 to give 5.5, so headings stay within 0 to 360.
            Assert.Equal(330, ProgramUtil.WrapValue(-30));
            Assert.Equal(5.5, ProgramUtil.WrapValue(725.5), 6);
        }

        [Fact]
        public void SaveNeverStartsASecondTaskWhileOneRuns()
        {
            Task saveThread = WriteUtil.saveThread;
            ManualResetEventSlim release = new ManualResetEventSlim();
            // A task that keeps running until release is set goes into the save slot, so a save
            // looks in progress.
            Task running = Task.Run(() => release.Wait());
            WriteUtil.saveThread = running;

            ProgramUtil.Save();
            // Save leaves the running task in place instead of replacing it or starting another.
            Assert.Same(running, WriteUtil.saveThread);

            release.Set();
            // release lets the task finish, and the original unstarted task is put back.
            WriteUtil.saveThread = saveThread;
        }
    }
}
