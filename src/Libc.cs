using System.Runtime.InteropServices;

namespace Startron
{
    /// <summary>
    /// P/Invoke into glibc, usable only where libc.so.6 exists.
    /// </summary>
    public static class Libc
    {
        /// <summary>
        /// glibc value for the all-categories locale.
        /// </summary>
        public const int LC_ALL = 0;

        [DllImport("libc.so.6", EntryPoint = "setlocale", SetLastError = true)]
        public extern static string setlocale(int category, string locale);
    }
}
