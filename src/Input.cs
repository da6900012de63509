using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Startron
{
    /// <summary>
    /// Keyboard state. A background task reads key events into a queue; the main thread takes
    /// them in Reset, at the end of each frame, so each key sets its flag for exactly one frame
    /// and the typed text of the captain's log only changes on the main thread.
    /// </summary>
    class Input
    {
        // The log box is 50 columns wide and the cursor goes just past the text.
        private const int LOG_LINE_LENGTH = 48;

        public bool aKey, bKey, cKey, dKey, eKey, fKey, gKey, hKey, iKey, jKey, kKey, lKey, mKey;
        public bool nKey, oKey, pKey, qKey, rKey, sKey, tKey, uKey, vKey, zKey;
        public bool upKey, downKey, leftKey, rightKey, enterKey, spaceKey, backSpaceKey, escapeKey;
        public bool gravKey, plusKey, minusKey;

        private readonly ConcurrentQueue<ConsoleKeyInfo> keys = new ConcurrentQueue<ConsoleKeyInfo>();
        // The keys taken this frame.
        private readonly HashSet<ConsoleKeyInfo> taken = new HashSet<ConsoleKeyInfo>();
        // Set for a frame by a key that set no flag, such as a digit, so any key ends the intro.
        private bool otherKey;

        /// <summary>
        /// Reads keys for as long as the program runs. The mode is only the one at start and is
        /// not used.
        /// </summary>
        public void Update(byte mode)
        {
            while (true)
            {
                try
                {
                    AddKey(Console.ReadKey(true));
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Queues a key event for the next frame.
        /// </summary>
        internal void AddKey(ConsoleKeyInfo key)
        {
            keys.Enqueue(key);
        }

        /// <summary>
        /// True when a key came in this frame, so the next frame's toggles are blocked.
        /// </summary>
        public bool GetKeyLock()
        {
            return otherKey || aKey || bKey || cKey || dKey || eKey || fKey || gKey || hKey || iKey || jKey || kKey
                || lKey || mKey || nKey || oKey || pKey || qKey || rKey || sKey || tKey || uKey || vKey || zKey
                || upKey || downKey || leftKey || rightKey || enterKey || spaceKey || backSpaceKey || escapeKey
                || gravKey || plusKey || minusKey;
        }

        /// <summary>
        /// Clears this frame's flags and takes the keys that came in since, for the next frame.
        /// A key that comes again waits for the next frame, so a burst of one key acts once a
        /// frame. After a `, and after a change of line in the open log, the rest wait a frame,
        /// so that the text typed after them goes into the line they lead to.
        /// </summary>
        public void Reset()
        {
            aKey = bKey = cKey = dKey = eKey = fKey = gKey = hKey = iKey = jKey = kKey = lKey = mKey = false;
            nKey = oKey = pKey = qKey = rKey = sKey = tKey = uKey = vKey = zKey = false;
            upKey = downKey = leftKey = rightKey = enterKey = spaceKey = backSpaceKey = escapeKey = false;
            gravKey = plusKey = minusKey = false;
            otherKey = false;

            taken.Clear();
            while (!gravKey && !(GameState.captainsLogOpen && (enterKey || upKey || downKey)) && keys.TryPeek(out ConsoleKeyInfo key) && taken.Add(key))
            {
                keys.TryDequeue(out key);
                Apply(key);
            }
        }

        private void Apply(ConsoleKeyInfo key)
        {
            char c = key.KeyChar;
            bool typing = GameState.captainsLogOpen && GameState.mode == MenuState.GAME;

            if (c == '`')
            {
                gravKey = true;
                return;
            }
            switch (key.Key)
            {
                case ConsoleKey.UpArrow:
                    upKey = true;
                    return;
                case ConsoleKey.DownArrow:
                    downKey = true;
                    return;
                case ConsoleKey.Enter:
                    enterKey = true;
                    return;
                case ConsoleKey.Escape:
                    escapeKey = true;
                    return;
            }

            if (typing)
            {
                // Letters, Space and Backspace edit the log line and are not commands.
                if (key.Key == ConsoleKey.Backspace)
                {
                    if (GameState.typedString.Length > 0)
                    {
                        GameState.typedString = GameState.typedString.Substring(0, GameState.typedString.Length - 1);
                    }
                }
                else if (!char.IsControl(c) && GameState.typedString.Length < LOG_LINE_LENGTH)
                {
                    GameState.typedString += c;
                }
                return;
            }

            // Ctrl+C comes in as a key (Program.cs asks for that); it is not the C key.
            if ((key.Modifiers & ConsoleModifiers.Control) != 0)
            {
                otherKey = true;
                return;
            }
            switch (key.Key)
            {
                case ConsoleKey.LeftArrow:
                    leftKey = true;
                    return;
                case ConsoleKey.RightArrow:
                    rightKey = true;
                    return;
                case ConsoleKey.Spacebar:
                    spaceKey = true;
                    return;
                case ConsoleKey.Backspace:
                    backSpaceKey = true;
                    return;
            }
            switch (char.ToLowerInvariant(c))
            {
                case 'a': aKey = true; break;
                case 'b': bKey = true; break;
                case 'c': cKey = true; break;
                case 'd': dKey = true; break;
                case 'e': eKey = true; break;
                case 'f': fKey = true; break;
                case 'g': gKey = true; break;
                case 'h': hKey = true; break;
                case 'i': iKey = true; break;
                case 'j': jKey = true; break;
                case 'k': kKey = true; break;
                case 'l': lKey = true; break;
                case 'm': mKey = true; break;
                case 'n': nKey = true; break;
                case 'o': oKey = true; break;
                case 'p': pKey = true; break;
                case 'q': qKey = true; break;
                case 'r': rKey = true; break;
                case 's': sKey = true; break;
                case 't': tKey = true; break;
                case 'u': uKey = true; break;
                case 'v': vKey = true; break;
                case 'z': zKey = true; break;
                case '+': plusKey = true; break;
                case '-': minusKey = true; break;
                default: otherKey = true; break;
            }
        }
    }
}
