using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Startron
{
    /// <summary>
    /// Console setup for Windows: title, size, position, UTF-8 and the ANSI codes that
    /// GeneralDrawUtil.Render writes.
    /// </summary>
    static class WindowsConsole
    {
        private const int STD_OUTPUT_HANDLE = -11;
        private const uint ENABLE_PROCESSED_OUTPUT = 0x0001;
        private const uint ENABLE_VIRTUAL_TERMINAL_PROCESSING = 0x0004;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetStdHandle(int handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetConsoleMode(IntPtr handle, out uint mode);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetConsoleMode(IntPtr handle, uint mode);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr window, IntPtr after, int x, int y, int width, int height, uint flags);

        /// <summary>
        /// Sets up a width x height console whose window's top-left corner is at pixel (left, top)
        /// of the desktop. Throws when the console can't be that big, so Program.cs can retry
        /// with 50 rows.
        /// </summary>
        public static void SetupConsole(string title, int width, int height, int left, int top)
        {
            Console.Title = title;
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.CursorVisible = false;

            // The window can't be bigger than the buffer, so it is shrunk first; both then take
            // the full size. SetWindowSize throws when the screen is too small for it.
            Console.SetWindowSize(1, 1);
            Console.SetBufferSize(width, height);
            Console.SetWindowSize(width, height);

            IntPtr output = GetStdHandle(STD_OUTPUT_HANDLE);
            if (GetConsoleMode(output, out uint mode))
            {
                SetConsoleMode(output, mode | ENABLE_PROCESSED_OUTPUT | ENABLE_VIRTUAL_TERMINAL_PROCESSING);
            }

            SetWindowPos(GetConsoleWindow(), IntPtr.Zero, left, top, 0, 0, SWP_NOSIZE | SWP_NOZORDER);
        }
    }
}
