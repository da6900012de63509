using System;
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
        public const int LC_ALL = 6;

        /// <summary>
        /// Returns a pointer into glibc's own buffer. It is an IntPtr because a string return would
        /// make the marshaller free that buffer, which aborts the process.
        /// </summary>
        [DllImport("libc.so.6", EntryPoint = "setlocale", SetLastError = true)]
        public extern static IntPtr setlocale(int category, string locale);
    }
}
