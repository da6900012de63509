/*
 * Serialises the game into two files beside the program: the cosmos as a BinaryWriter stream in
 * saves/<name>.cosmos, and the settings as key=value lines. A save runs as a Task that writes the
 * settings first and the cosmos second, so a cosmos write that throws still leaves the settings
 * written. SaveCosmos writes one fixed sequence: the header, every system with its entity slots,
 * then the player and story state, inventory, crew, transmissions and the captain's log.
 * WriteString and WriteBytes add the presence flags and length prefixes that BinaryWriter leaves
 * out.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Startron
{
    /// <summary>
    /// Writes the saved cosmos (a plain BinaryWriter stream, read back field by field in the same
    /// order by ReadUtil) and the settings file (key=value lines). The tasks start unstarted; the
    /// menu replaces finished ones.
    /// </summary>
    static class WriteUtil
    {
        /// <summary>
        /// Created unstarted. A Task can be started only once, and Start on a finished one throws,
        /// which is why GetNewSaveThread builds a fresh task for every save. PlatformTests shows
        /// that ProgramUtil.Save leaves this field alone while the task in it is still running.
        /// </summary>
        public static Task saveThread = GetNewSaveThread();
        /// <summary>
        /// Also unstarted: the cosmos is generated only once something calls Start on this task,
        /// and then it runs on a pool thread.
        /// </summary>
        public static Task generationThread = new Task(() => CosmosGenerator.Generate());

        /// <summary>
        /// Written first, in BinaryWriter's length-prefixed string form, so a file can be
        /// recognised before any other field is read.
        /// </summary>
        internal const string COSMOS_HEADER = "STARTRON COSMOS 1";

        /// <summary>
        /// Each call gives a new unstarted task. The name is read from GameState.cosmosName when
        /// the task runs, not when it is built.
        /// </summary>
        public static Task GetNewSaveThread()
        {
            return new Task(() =>
            {
                SaveConfig();
                SaveCosmos(GameState.cosmosName);
            });
        }

        /// <summary>
        /// The path hangs off the program's own folder rather than the working directory, so saves
        /// land in the same place however the game is launched; the name "Alpha" gives
        /// &lt;base&gt;/saves/Alpha.cosmos.
        /// </summary>
        internal static string GetCosmosPath(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "saves", name + ".cosmos");
        }

        internal static string GetConfigPath()
        {
            return Path.Combine(AppContext.BaseDirectory, "settings.cfg");
        }

        /// <summary>
        /// Writes everything a load needs. It only reads GameState, as the game is still drawn
        /// meanwhile.
        /// </summary>
        internal static void SaveCosmos(string name)
        {
            string path = GetCosmosPath(name);
            // CreateDirectory does nothing when saves already exists, so the first save can make
            // the folder without a check.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Create truncates an older save of the same name; the using block flushes and
            // closes the stream even when a write throws.
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(COSMOS_HEADER);

                var systems = GameState.systems;
                // Every list is preceded by its count, since nothing else in the stream marks
                // where a list ends.
                w.Write(systems.Length);
                foreach (System sys in systems)
                {
                    WriteString(w, sys.name);
                    // Each cast picks the BinaryWriter overload and so the number of bytes the
                    // field takes; changing one changes the file layout and must be matched
                    // wherever the file is read back.
                    w.Write((byte)sys.type);
                    w.Write((byte)sys.flag);
                    w.Write(sys.visited);
                    w.Write((int)sys.x);
                    w.Write((int)sys.y);
                    w.Write((int)sys.n);
                    w.Write((int)sys.s);
                    w.Write((int)sys.e);
                    w.Write((int)sys.w);
                    w.Write(sys.entities.Length);
                    foreach (Entity ent in sys.entities)
                    {
                        // Null slots are written as a false flag instead of being skipped, so
                        // every entity keeps its slot position, which indices such as inEntity
                        // refer to.
                        w.Write(ent != null);
                        if (ent != null)
                        {
                            WriteEntity(w, ent, sys.entities);
                        }
                    }
                }
                w.Write((int)GameState.lintorianSystem);
                w.Write((int)GameState.beeboopSystem);

                w.Write((byte)GameState.location);
                w.Write((int)GameState.inSystem);
                w.Write((int)GameState.inEntity);
                w.Write((int)GameState.targetEntity);
                w.Write((int)GameState.cosmosPosX);
                w.Write((int)GameState.cosmosPosY);
                w.Write((int)GameState.systemPosX);
                w.Write((int)GameState.systemPosY);
                w.Write((int)GameState.bodyPosX);
                w.Write((int)GameState.bodyPosY);
                w.Write(GameState.flipSide);
                w.Write((byte)GameState.shipDirection);
                w.Write((int)GameState.lastSystem);
                w.Write((int)GameState.lastEntity);

                w.Write((int)GameState.cosmosClock);
                w.Write((byte)GameState.cosmosTick);
                w.Write((float)GameState.galaxyAngle);

                w.Write((byte)GameState.storyPoint);
                w.Write((int)GameState.visitedSystems);
                WriteString(w, GameState.headline);
                w.Write(GameState.poweredMineFlag);
                w.Write(GameState.poweredRefineryFlag);
                w.Write(GameState.poweredYardFlag);
                w.Write((byte)GameState.supplyTicks);

                w.Write((int)GameState.chits);
                // The row count goes first, then both columns of each row as two-byte values, so
                // the file holds however many rows the inventory has.
                w.Write(GameState.inventory.GetLength(0));
                for (int i = 0; i < GameState.inventory.GetLength(0); i++)
                {
                    w.Write((short)GameState.inventory[i, 0]);
                    w.Write((short)GameState.inventory[i, 1]);
                }
                // Each byte array carries its own length through WriteBytes.
                WriteBytes(w, GameState.addons);
                WriteBytes(w, GameState.damages);
                WriteBytes(w, GameState.collectibles);
                w.Write((short)GameState.engineColour);
                w.Write(GameState.crew.GetLength(0));
                for (int i = 0; i < GameState.crew.GetLength(0); i++)
                {
                    w.Write((byte)GameState.crew[i, 0]);
                    w.Write((byte)GameState.crew[i, 1]);
                }
                w.Write(GameState.shields);
                w.Write((int)GameState.rockBlasterHighScore);

                w.Write(GameState.transmissions.Count);
                foreach (Transmission t in GameState.transmissions)
                {
                    w.Write((byte)t.frame);
                    w.Write((int)t.systemIndex);
                    w.Write((int)t.entityIndex);
                    WriteString(w, t.text);
                    w.Write(t.seen);
                }
                w.Write((int)GameState.viewingTransmission);
                // The whole log is written, every line in order, followed by the index of the
                // current line.
                w.Write(GameState.captainsLog.Length);
                // While the log is open, the line being edited is the typed text.
                for (int i = 0; i < GameState.captainsLog.Length; i++)
                {
                    WriteString(w, GameState.captainsLogOpen && i == GameState.captainsLogLine ? GameState.typedString : GameState.captainsLog[i]);
                }
                w.Write((byte)GameState.captainsLogLine);
            }
        }

        /// <summary>
        /// The roaming target is stored as its index in the same system, or -1.
        /// </summary>
        private static void WriteEntity(BinaryWriter w, Entity ent, Entity[] siblings)
        {
            // One fixed order and width per field: type takes two bytes, subType and varB one
            // each.
            w.Write((short)ent.type);
            w.Write((byte)ent.subType);
            WriteString(w, ent.name);
            w.Write((int)ent.x);
            w.Write((int)ent.y);
            w.Write((int)ent.angle);
            w.Write((int)ent.distance);
            // Array.IndexOf finds the target by reference among this system's entities, so a
            // target in slot 3 is written as 3; a target that is not among them also comes out as
            // -1, the same as no target.
            w.Write(ent.target == null ? -1 : Array.IndexOf(siblings, ent.target));
            w.Write((byte)ent.varB);
            w.Write((int)ent.width);
            w.Write((int)ent.height);
            w.Write((short)ent.ratingScience);
            w.Write((short)ent.ratingTourism);
            w.Write((short)ent.ratingProduction);
            w.Write((int)ent.absentTime);
            // A flag tells whether a surface map follows, so an entity without one costs a single
            // byte here.
            w.Write(ent.map != null);
            if (ent.map != null)
            {
                var flat = new byte[ent.map.Length];
                // BlockCopy flattens the two-dimensional byte map in memory order, where the
                // second index runs fastest: map[0,0], map[0,1] and so on. For the 128 by 64 moon
                // of BodyTests that is 8192 bytes, written after 128 and 64 so the shape can be
                // rebuilt.
                Buffer.BlockCopy(ent.map, 0, flat, 0, flat.Length);
                w.Write(ent.map.GetLength(0));
                w.Write(ent.map.GetLength(1));
                w.Write(flat);
            }
        }

        private static void WriteBytes(BinaryWriter w, byte[] values)
        {
            // BinaryWriter.Write(byte[]) writes only the bytes, so the length goes in front.
            // values must not be null, since its Length is read first.
            w.Write(values.Length);
            w.Write(values);
        }

        /// <summary>
        /// A flag in front keeps null strings apart from empty ones.
        /// </summary>
        private static void WriteString(BinaryWriter w, string text)
        {
            // BinaryWriter.Write(string) throws on null, so the flag is also what lets a null name
            // or headline be saved at all.
            w.Write(text != null);
            if (text != null)
            {
                w.Write(text);
            }
        }

        /// <summary>
        /// The settings as key=value lines. The language is the one picked in the menu.
        /// </summary>
        internal static void SaveConfig()
        {
            // WriteAllLines replaces the whole file each time. The bool settings come out of the
            // string concatenation as True or False.
            File.WriteAllLines(GetConfigPath(), new[]
            {
                "language=" + (GameState.newLanguage ?? GameState.language),
                "cosmosName=" + GameState.cosmosName,
                "autosaveInterval=" + GameState.autosaveInterval,
                "squished=" + GameState.squished,
                "playMusic=" + GameState.playMusic,
                "devMode=" + GameState.devMode,
                "itemMode=" + GameState.itemMode,
                "buildUnlimited=" + GameState.buildUnlimited
            });
        }
    }
}
