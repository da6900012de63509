/*
 * Reads the key=value settings file into GameState and restores a saved cosmos from a binary file
 * whose fields come in one fixed order. LoadConfig applies the keys it knows and then hands the
 * chosen language to InitialisationUtil.SwitchLanguage. LoadCosmos checks the header, rebuilds
 * each system with its entities and then the ship, story, cargo, crew, transmissions and captain's
 * log, and ends with ResetVisit. Every read depends on the one before it, so adding, removing or
 * reordering a field on either side shifts all later values. LoadCosmos writes into GameState as
 * it reads, so a failure partway through leaves the fields already read in place and returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Startron
{
    /// <summary>
    /// Reads the settings file and the saved cosmos that WriteUtil writes.
    /// </summary>
    static class ReadUtil
    {
        /// <summary>
        /// Overrides the defaults from ResetSettings with the settings file, if there is one, then
        /// loads the language. Unknown keys and unreadable values are skipped.
        /// </summary>
        public static void LoadConfig()
        {
            // Starting from the current language means that a missing file, a failed read or a
            // file without a language key re-applies the current language.
            string language = GameState.language;
            try
            {
                if (File.Exists(WriteUtil.GetConfigPath()))
                {
                    foreach (string line in File.ReadAllLines(WriteUtil.GetConfigPath()))
                    {
                        // A split of -1 means there is no '=' and a split of 0 means the key is
                        // empty; both lines are skipped. "a=b" gives 1 and is kept.
                        int split = line.IndexOf('=');
                        if (split < 1)
                        {
                            continue;
                        }
                        // Only the first '=' splits, so a value may contain more: "cosmosName =
                        // a=b" gives the key "cosmosName" and the value "a=b".
                        string value = line.Substring(split + 1).Trim();
                        // Keys are matched case-sensitively after trimming, and when a key appears
                        // twice, the later line wins.
                        switch (line.Substring(0, split).Trim())
                        {
                            case "language":
                                language = value;
                                break;
                            case "cosmosName":
                                if (value.Length > 0)
                                {
                                    GameState.cosmosName = value;
                                }
                                break;
                            case "autosaveInterval":
                                // Any integer is taken, including zero or a negative number. Text
                                // that is not a number keeps the earlier interval.
                                if (int.TryParse(value, out int interval))
                                {
                                    GameState.autosaveInterval = interval;
                                }
                                break;
                            case "squished":
                                GameState.squished = ParseBool(value, GameState.squished);
                                break;
                            case "playMusic":
                                GameState.playMusic = ParseBool(value, GameState.playMusic);
                                break;
                            case "devMode":
                                GameState.devMode = ParseBool(value, GameState.devMode);
                                break;
                            case "itemMode":
                                GameState.itemMode = ParseBool(value, GameState.itemMode);
                                break;
                            case "buildUnlimited":
                                GameState.buildUnlimited = ParseBool(value, GameState.buildUnlimited);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // SwitchLanguage keeps the old language when the new one cannot be loaded.
            InitialisationUtil.SwitchLanguage(language);
            // SwitchLanguage has either taken the new language or kept the old one, so newLanguage
            // matches whichever is in effect.
            GameState.newLanguage = GameState.language;
        }

        private static bool ParseBool(string value, bool fallback)
        {
            return bool.TryParse(value, out bool result) ? result : fallback;
        }

        public static void CheckForCosmos(string cosmosName)
        {
            GameState.cosmosExists = File.Exists(WriteUtil.GetCosmosPath(cosmosName));
        }

        /// <summary>
        /// Reads the save in the order WriteUtil.SaveCosmos writes it, then resets what only lasts
        /// one visit. Returns false when the file is missing or cannot be read.
        /// </summary>
        public static bool LoadCosmos(string cosmosName)
        {
            try
            {
                // The using block closes the file on every exit, including the early return after
                // a bad header.
                using (var r = new BinaryReader(File.OpenRead(WriteUtil.GetCosmosPath(cosmosName))))
                {
                    // A wrong header returns before anything in GameState has been changed.
                    if (r.ReadString() != WriteUtil.COSMOS_HEADER)
                    {
                        return false;
                    }

                    var systems = new System[r.ReadInt32()];
                    for (int i = 0; i < systems.Length; i++)
                    {
                        // An object initializer assigns its members in the order they are written,
                        // so these reads follow the file order.
                        var sys = new System
                        {
                            name = ReadString(r),
                            type = r.ReadByte(),
                            flag = r.ReadByte(),
                            visited = r.ReadBoolean(),
                            x = r.ReadInt32(),
                            y = r.ReadInt32(),
                            n = r.ReadInt32(),
                            s = r.ReadInt32(),
                            e = r.ReadInt32(),
                            w = r.ReadInt32(),
                            entities = new Entity[r.ReadInt32()]
                        };
                        // Targets are read as indices and linked only after the whole system is
                        // built, because an entity can target one that comes later in the file. -1
                        // means no target.
                        var targets = new int[sys.entities.Length];
                        for (int j = 0; j < sys.entities.Length; j++)
                        {
                            // Each slot starts with a presence flag. A slot whose flag is false
                            // stays null.
                            if (r.ReadBoolean())
                            {
                                sys.entities[j] = ReadEntity(r, out targets[j]);
                            }
                        }
                        for (int j = 0; j < sys.entities.Length; j++)
                        {
                            // An index that points at an empty slot gives a null target. An index
                            // outside the array throws, which makes LoadCosmos return false.
                            if (sys.entities[j] != null && targets[j] > -1)
                            {
                                sys.entities[j].target = sys.entities[targets[j]];
                            }
                        }
                        systems[i] = sys;
                    }
                    GameState.systems = systems;
                    // systemCount always comes from the array length rather than from a separate
                    // stored count.
                    GameState.systemCount = systems.Length;
                    GameState.lintorianSystem = r.ReadInt32();
                    GameState.beeboopSystem = r.ReadInt32();

                    GameState.location = r.ReadByte();
                    GameState.inSystem = r.ReadInt32();
                    GameState.inEntity = r.ReadInt32();
                    GameState.targetEntity = r.ReadInt32();
                    GameState.cosmosPosX = r.ReadInt32();
                    GameState.cosmosPosY = r.ReadInt32();
                    GameState.systemPosX = r.ReadInt32();
                    GameState.systemPosY = r.ReadInt32();
                    GameState.bodyPosX = r.ReadInt32();
                    GameState.bodyPosY = r.ReadInt32();
                    GameState.flipSide = r.ReadBoolean();
                    GameState.shipDirection = r.ReadByte();
                    GameState.lastSystem = r.ReadInt32();
                    GameState.lastEntity = r.ReadInt32();

                    GameState.cosmosClock = r.ReadInt32();
                    GameState.cosmosTick = r.ReadByte();
                    GameState.galaxyAngle = r.ReadSingle();

                    GameState.storyPoint = r.ReadByte();
                    GameState.visitedSystems = r.ReadInt32();
                    GameState.headline = ReadString(r);
                    GameState.poweredMineFlag = r.ReadBoolean();
                    GameState.poweredRefineryFlag = r.ReadBoolean();
                    GameState.poweredYardFlag = r.ReadBoolean();
                    GameState.supplyTicks = r.ReadByte();

                    GameState.chits = r.ReadInt32();
                    // Each inventory row holds two shorts, and the row count is stored just before
                    // the rows.
                    GameState.inventory = new short[r.ReadInt32(), 2];
                    for (int i = 0; i < GameState.inventory.GetLength(0); i++)
                    {
                        GameState.inventory[i, 0] = r.ReadInt16();
                        GameState.inventory[i, 1] = r.ReadInt16();
                    }
                    GameState.addons = r.ReadBytes(r.ReadInt32());
                    GameState.damages = r.ReadBytes(r.ReadInt32());
                    GameState.collectibles = r.ReadBytes(r.ReadInt32());
                    GameState.engineColour = r.ReadInt16();
                    GameState.crew = new byte[r.ReadInt32(), 2];
                    for (int i = 0; i < GameState.crew.GetLength(0); i++)
                    {
                        GameState.crew[i, 0] = r.ReadByte();
                        GameState.crew[i, 1] = r.ReadByte();
                    }
                    GameState.shields = r.ReadBoolean();
                    GameState.rockBlasterHighScore = r.ReadInt32();

                    var transmissions = new List<Transmission>();
                    int count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        byte frame = r.ReadByte();
                        int systemIndex = r.ReadInt32();
                        int entityIndex = r.ReadInt32();
                        // In the file the frame and the two indices come before the text and the
                        // seen flag. The two -1 arguments are not stored in the file.
                        var transmission = new Transmission(frame, systemIndex, entityIndex, -1, -1, ReadString(r));
                        transmission.seen = r.ReadBoolean();
                        transmissions.Add(transmission);
                    }
                    GameState.transmissions = transmissions;
                    GameState.viewingTransmission = r.ReadInt32();
                    GameState.captainsLog = new string[r.ReadInt32()];
                    for (int i = 0; i < GameState.captainsLog.Length; i++)
                    {
                        // Missing log lines become empty strings, so ResetVisit always copies a
                        // non-null string into typedString.
                        GameState.captainsLog[i] = ReadString(r) ?? "";
                    }
                    GameState.captainsLogLine = r.ReadByte();
                }
                // ResetVisit is still inside the try. If captainsLogLine is not a valid index into
                // the log, the indexing there throws, and the load returns false.
                ResetVisit();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// What belongs to one visit: open views, menus, chats, animations, particles and messages.
        /// </summary>
        private static void ResetVisit()
        {
            // Only state tied to the session on screen is cleared here. Everything that was read
            // from the save stays as loaded.
            GameState.perspective = 0;
            GameState.room = GameState.ROOM_PROMENADE;
            GameState.currentMenu = null;
            GameState.conversation = null;
            GameState.menuChoice = 0;
            GameState.cargoChoice = 0;
            GameState.damageChoice = 0;
            GameState.buildChoice = 0;
            GameState.buildMenuOpen = false;
            GameState.mineTick = 0;
            GameState.transmissionsOpen = false;
            GameState.captainsLogOpen = false;
            // The line being typed is taken up again from the saved log at the saved line.
            GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
            GameState.leftBridgeChat = new string[6];
            GameState.rightBridgeChat = new string[6];
            GameState.actionStations = false;
            GameState.drawEvasion = false;
            GameState.drawRamLines = false;
            GameState.encounterCountdown = 0;
            // The view is centred on the middle of the screen again.
            GameState.drawOffsetX = GameState.midScreenX;
            GameState.drawOffsetY = GameState.midScreenY;
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            // Both particle pools are replaced with 64 empty slots, and their counters start again
            // at 0.
            GameState.particles = new Particle[64];
            GameState.dustParticles = new DustParticle[64];
            GameState.lastParticle = 0;
            GameState.lastBlackHoleParticle = 0;
            GameState.wormHoleTargetSystem = -1;
            GameState.centreScale = 1;
            GameState.message = null;
            GameState.warning = null;
            GameState.messageTick = 0;
            GameState.lastMessageResource = 0;
            GameState.messageQuantity = 1;
        }

        private static Entity ReadEntity(BinaryReader r, out int target)
        {
            var ent = new Entity
            {
                type = r.ReadInt16(),
                subType = r.ReadByte(),
                name = ReadString(r),
                x = r.ReadInt32(),
                y = r.ReadInt32(),
                angle = r.ReadInt32(),
                distance = r.ReadInt32()
            };
            // The target is handed back as a raw index through the out parameter, because the
            // entity it names may not have been read yet.
            target = r.ReadInt32();
            ent.varB = r.ReadByte();
            ent.width = r.ReadInt32();
            ent.height = r.ReadInt32();
            ent.ratingScience = r.ReadInt16();
            ent.ratingTourism = r.ReadInt16();
            ent.ratingProduction = r.ReadInt16();
            ent.absentTime = r.ReadInt32();
            if (r.ReadBoolean())
            {
                // The first stored integer is the first dimension and the second is the second,
                // because arguments are evaluated from left to right.
                ent.map = new byte[r.ReadInt32(), r.ReadInt32()];
                byte[] flat = r.ReadBytes(ent.map.Length);
                // ReadBytes returns fewer bytes at the end of the stream instead of throwing. This
                // check turns a short map into an exception, so LoadCosmos returns false.
                if (flat.Length != ent.map.Length)
                {
                    throw new EndOfStreamException();
                }
                // BlockCopy fills the array in row-major order, so map[i, j] takes flat[i * width
                // + j], where width is the second dimension. For a 2 by 3 map, flat[4] lands in
                // map[1, 1].
                Buffer.BlockCopy(flat, 0, ent.map, 0, flat.Length);
            }
            return ent;
        }

        private static string ReadString(BinaryReader r)
        {
            // A presence flag comes before each optional string. When the flag is false, no string
            // follows and null is returned.
            return r.ReadBoolean() ? r.ReadString() : null;
        }
    }
}
