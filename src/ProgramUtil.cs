using System;
using System.Threading.Tasks;

namespace Startron
{
    /// <summary>
    /// Platform flag, the clock, saving and angle helpers.
    /// </summary>
    static class ProgramUtil
    {
        public static bool isWindows;

        /// <summary>
        /// Milliseconds of a clock that only goes forward.
        /// </summary>
        public static long GetMillis()
        {
            return Environment.TickCount64;
        }

        /// <summary>
        /// Starts a fresh save task, unless one is already queued or running.
        /// </summary>
        public static void Save()
        {
            Task current = WriteUtil.saveThread;
            if (current != null && current.Status != TaskStatus.Created && !current.IsCompleted)
            {
                return;
            }

            WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
            WriteUtil.saveThread.Start();
        }

        /// <summary>
        /// Wraps an angle in degrees into 0..359.
        /// </summary>
        public static int WrapValue(int value)
        {
            value %= 360;
            return value < 0 ? value + 360 : value;
        }

        /// <summary>
        /// Wraps an angle in degrees into [0, 360).
        /// </summary>
        public static double WrapValue(double value)
        {
            value %= 360.0;
            if (value < 0)
            {
                value += 360.0;
            }
            // A tiny negative value plus 360 rounds to 360 itself.
            return value >= 360.0 ? 0.0 : value;
        }

        /// <summary>
        /// Angle in degrees from 0 to 360: 0 when y is negative, 90 when x is negative, 180 when y
        /// is positive, 270 when x is positive. The ship passes (from - to) in x and (to - from)
        /// in y, which makes it the heading towards the target, clockwise from up.
        /// </summary>
        public static double ATanFull(double x, double y)
        {
            return (Math.Atan2(-x, -y) * 180.0 / Math.PI + 360.0) % 360.0;
        }
    }
}
