/*
 * Starts the game. It detects the platform, resets and then loads settings, and sets up the
 * console and the Game for Windows or Linux. It then starts input reading on a task and runs a
 * process, clear, draw and render loop until GameState.mode is 0.
 */
using System;
using System.Threading.Tasks;

namespace Startron
{
    class Program
    {
        private static Input input;
        private static Game game;
        private static Task inputThread;

        private static void Main(string[] arguments)
        {
            ProgramUtil.isWindows = global::System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(global::System.Runtime.InteropServices.OSPlatform.Windows);

            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();

            // Ctrl+C arrives as a key press instead of stopping the process, so the loop's exit
            // path still runs.
            Console.TreatControlCAsInput = true;

            if (ProgramUtil.isWindows)
            {
                SetupWindows();
            }
            else
            {
                SetupLinux();
            }

            input = new Input();
            // The lambda reads GameState.mode once, when the task runs, and passes that single
            // value to Update.
            inputThread = new Task(() => { input.Update(GameState.mode); });
            inputThread.Start();

            GeneralDrawUtil.CreateScreen(GameState.screenWidth, GameState.screenHeight);

            while (GameState.mode != 0)
            {
                game.Process(input);
                GeneralDrawUtil.ClearScreenBuffer();
                game.Draw();
                GeneralDrawUtil.Render();
            }

            // Linux console teardown runs only after the main loop has ended.
            if (!ProgramUtil.isWindows)
            {
                LinuxConsole.End();
            }

            Environment.Exit(0);
        }

        private static void SetupWindows()
        {
            try
            {
                // Height is 50 rows when squished, else 60. If setup fails, the catch forces
                // squished and retries at 50, and a second failure is not caught.
                WindowsConsole.SetupConsole(GameState.text.GetText("title"), 120, GameState.squished ? 50 : 60, 400, 40);
                game = new Game(120, GameState.squished ? (short)50 : (short)60);
            }
            catch (Exception)
            {
                GameState.squished = true;
                WindowsConsole.SetupConsole(GameState.text.GetText("title"), 120, GameState.squished ? 50 : 60, 400, 40);
                game = new Game(120, GameState.squished ? (short)50 : (short)60);
            }
        }

        private static void SetupLinux()
        {
            try
            {
                LinuxConsole.SetupConsole(120, GameState.squished ? 50 : 60);
                game = new Game(120, GameState.squished ? (short)50 : (short)60);
            }
            catch (Exception)
            {
                GameState.squished = true;
                LinuxConsole.SetupConsole(120, GameState.squished ? 50 : 60);
                game = new Game(120, GameState.squished ? (short)50 : (short)60);
            }
        }
    }
}
