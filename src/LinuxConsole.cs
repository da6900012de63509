using System;
using System.Text;

namespace Startron
{
    /// <summary>
    /// Terminal setup for Linux and other non-Windows systems, with ANSI codes: the alternate
    /// screen, a hidden cursor and UTF-8 output. .NET cannot resize the window here, so the size is
    /// only checked.
    /// </summary>
    static class LinuxConsole
    {
        private static bool localeSet;
        private static bool started;
        private static bool ended;

        /// <summary>
        /// Throws when the terminal has fewer rows or columns than asked, so Program.cs can retry
        /// with 50 rows. A size that reads 0 (no terminal) is accepted.
        /// </summary>
        public static void SetupConsole(int width, int height)
        {
            if (!localeSet)
            {
                Libc.setlocale(Libc.LC_ALL, "");
                localeSet = true;
            }

            int rows = 0;
            int columns = 0;
            try
            {
                rows = Console.WindowHeight;
                columns = Console.WindowWidth;
            }
            catch (Exception)
            {
            }
            if ((rows > 0 && rows < height) || (columns > 0 && columns < width))
            {
                throw new InvalidOperationException("The terminal is " + columns + "x" + rows + "; " + width + "x" + height + " is needed.");
            }

            Console.OutputEncoding = new UTF8Encoding(false);
            // Alternate screen, cursor hidden, no line wrap, colours reset, screen cleared.
            Console.Out.Write("\x1b[?1049h\x1b[?25l\x1b[?7l\x1b[0m\x1b[2J\x1b[H");
            Console.Out.Flush();

            if (!started)
            {
                started = true;
                // A crash never reaches End() in Program.cs, so the terminal is given back here
                // as well.
                AppDomain.CurrentDomain.UnhandledException += (sender, e) => End();
            }
        }

        /// <summary>
        /// Gives the terminal back as it was: colours reset, line wrap and cursor on, the normal
        /// screen back. Only the first call does anything.
        /// </summary>
        public static void End()
        {
            if (!started || ended)
            {
                return;
            }
            ended = true;
            Console.Out.Write("\x1b[0m\x1b[?7h\x1b[?25h\x1b[?1049l");
            Console.Out.Flush();
        }
    }
}
