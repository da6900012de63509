/*
 * Holds the whole mutable state of the game as static fields that every screen and helper reads
 * and changes directly, with no objects passed between them. GameUtil works through these fields.
 * Its message and warning calls set message, warning and messageTick. Its bridge chat fills
 * leftBridgeChat, and its current-system and current-entity lookups index systems with inSystem
 * and inEntity. Its transmission calls append to transmissions and point viewingTransmission at
 * the new entry, while GeneralDrawUtil reads marqueeIndex to scroll marquee text.
 */
using System.Collections.Generic;

namespace Startron
{
    /// <summary>
    /// The whole state of the game: settings, screen, the cosmos, the ship and the player's progress.
    /// </summary>
    static class GameState
    {
        // Perspective values. 0 is the overview, which has no constant.
        public const byte ENGINEERING = 1;
        public const byte CARGOBAY = 2;
        public const byte STATION = 3;
        public const byte BRIDGE = 4;
        /// <summary>
        /// Perspective 5 has no constant: the values go from BRIDGE at 4 to READYROOM at 6.
        /// </summary>
        public const byte READYROOM = 6;

        // Location values. 0 is the galaxy view, which has no constant.
        public const byte AT = 1;
        public const byte ORBITING = 2;

        // Station rooms. Room 2 is unused.
        public const byte ROOM_DATABASE = 0;
        public const byte ROOM_BAR = 1;
        public const byte ROOM_PARTS = 3;
        public const byte ROOM_ADDONS = 4;
        public const byte ROOM_PROMENADE = 5;
        public const byte ROOM_SCRAP = 6;
        public const byte ROOM_ROCK_BLASTER = 7;
        public const byte ROOM_PIRATE = 8;
        public const byte ROOM_SPACEJACK = 9;

        // Screen, layout and animation timers.
        public static short screenWidth;
        /// <summary>
        /// These are separate fields from GeneralDrawUtil's int screenWidth and screenHeight, which
        /// its CreateScreen sets.
        /// </summary>
        public static short screenHeight;
        public static short midScreenX;
        public static short midScreenY;
        public static short halfMidScreenX;
        public static short halfMidScreenY;
        public static short drawOffsetX;
        public static short drawOffsetY;
        public static bool squished = false;
        public static short litGroundColour = 7;
        public static short darkGroundColour = 8;
        public static bool flash = false;
        public static byte tileFrame = 0;
        /// <summary>
        /// DrawMarquee starts column i at (marqueeIndex + i) modulo the text length plus 3, so each
        /// step of this value scrolls the text one column left. For example, with "HELLO" the loop
        /// is 8 long, and at marqueeIndex 10 the first column shows loop[2], the first 'L'.
        /// </summary>
        public static short marqueeIndex = 0;
        public static int menuStarsX = 0;

        // Mode and navigation.
        public static byte mode = MenuState.CREDITS;
        /// <summary>
        /// The game starts in the credits mode.
        /// </summary>
        public static byte perspective = 0;
        public static byte location = 0;
        public static bool keyLock = false;
        public static byte room = ROOM_PROMENADE;

        // Menu, settings and title screens.
        public static bool selectingLanguage = false;
        public static byte languageSelector = 0;
        public static string language;
        public static string newLanguage;
        public static bool devMode = false;
        public static bool itemMode = false;
        public static bool buildUnlimited = false;
        public static short[,] picture = new short[16, 12];
        public static byte cursorX = 0;
        public static byte cursorY = 0;
        public static short drawColour = 0;
        public static short savingTick = 0;
        public static bool cosmosExists = false;
        public static string cosmosName;
        // The first credits box starts right of the screen and moves 4 a step.
        public static short creditsPosition1 = 181;
        public static short creditsPosition2 = 0;
        public static byte introSlide = 0;
        public static int introFrame = 0;
        public static bool playMusic = false;
        public static bool lastPlayMusic = false;
        public static int autosaveInterval;
        public static LanguageText text;

        // Messages and chat.
        public static string message = null;
        /// <summary>
        /// SetMessage sets this back to null, while SetWarning leaves message as it is, so a
        /// message set after a warning replaces it but a warning set after a message only covers
        /// it.
        /// </summary>
        public static string warning = null;
        /// <summary>
        /// SetMessage and SetWarning share this one countdown and both reset it to 30, so a new
        /// warning also restarts the time left for a message shown beneath it.
        /// </summary>
        public static byte messageTick = 0;
        public static byte lastMessageResource = 0;
        public static short messageQuantity = 1;
        public static string headline = "";
        /// <summary>
        /// AddLeftBridgeMessage first fills the null slots in order. Once all six are used, it
        /// shifts every line up one place and writes the new line into slot 5.
        /// </summary>
        public static string[] leftBridgeChat = new string[6];
        public static string[] rightBridgeChat = new string[6];

        // Cosmos, systems and location.
        public static System[] systems = new System[0];
        public static int systemCount = 0;
        public static int inSystem = 0;
        /// <summary>
        /// A value of -1 means no entity. GetCurrentEntity returns null for any negative or
        /// too-large value and for an empty slot.
        /// </summary>
        public static int inEntity = -1;
        public static int targetEntity = -1;
        public static int lastSystem = -1;
        public static int lastEntity = -1;
        public static int cosmosPosX = 0;
        public static int cosmosPosY = 0;
        public static int systemPosX = 0;
        public static int systemPosY = 0;
        public static int lastSystemPosX = 0;
        public static int lastSystemPosY = 0;
        public static bool systemAvailable = false;
        public static bool bodyAvailable = false;
        public static byte shipDirection = 0;
        public static int cosmosClock = 0;
        public static byte cosmosTick = 0;
        public static float galaxyAngle = 0;
        public static float wormHoleAngle = 0;
        public static float wormAngle = 0;
        public static int gasGiantAngle = 0;
        public static float centreScale = 1;
        public static int wormHoleTargetSystem = -1;
        public static int visitedSystems = 0;
        public static int lintorianSystem = -1;
        public static int beeboopSystem = -1;
        /// <summary>
        /// Both particle arrays have 64 slots, which start as null because the elements are class
        /// references.
        /// </summary>
        public static Particle[] particles = new Particle[64];
        public static byte lastParticle = 0;
        public static DustParticle[] dustParticles = new DustParticle[64];
        public static byte lastBlackHoleParticle = 0;

        // Body (surface) view.
        public static int bodyPosX = 0;
        public static int bodyPosY = 0;
        public static bool flipSide = false;
        public static byte levelGround = 0;
        public static byte levelAir = 0;
        public static byte mineTick = 0;
        public static byte buildChoice = 0;
        public static bool buildMenuOpen = false;
        public static Cloud[] clouds = new Cloud[0];
        public static byte supplyTicks = 0;

        // Ship, crew, cargo and inventory.
        public static int chits = 0;
        public static short[,] inventory = new short[32, 2];
        public static byte cargoChoice = 0;
        public static byte[] addons = new byte[4];
        /// <summary>
        /// CheckForDamage adds the codes 1 to 4 here, one for each ship system, and skips a code
        /// that is already present. A system that is already broken is therefore never reported
        /// twice.
        /// </summary>
        public static byte[] damages = new byte[4];
        public static byte damageChoice = 0;
        public static byte[] collectibles = new byte[16];
        public static byte lookingAtCollectible = 0;
        public static byte[,] crew = new byte[12, 2];
        public static short engineColour = 12;
        public static bool actionStations = false;
        public static bool shields = false;
        public static bool drawEvasion = false;
        public static bool drawRamLines = false;
        public static byte encounterCountdown = 0;
        public static int evasionAngle = 0;

        // Station, shops and mini-games.
        public static byte menuChoice = 0;
        public static int[,] currentMenu = null;
        public static Transmission conversation = null;
        public static byte page = 0;
        public static int rockBlasterHighScore = 0;
        public static byte storyPoint = 0;
        public static bool poweredMineFlag = false;
        public static bool poweredRefineryFlag = false;
        public static bool poweredYardFlag = false;

        // The station's 3-D model and camera, and the 3-D test scene.
        public static Map3D currentMap;
        public static double cam3DAY = 0;
        public static double cam3DAX = 0;
        public static double cam3DX = 0;
        public static double cam3DY = 0;
        public static double cam3DZ = 0;
        public static int target3DAngleFrom = -1;
        public static int target3DAngleTo = -1;
        public static double camAY = 0;
        public static double camAX = 0;
        public static double camX = 0;
        public static double camZ = 0;
        public static Node3D[] nodes = new Node3D[64];
        public static Face3D[] faces = new Face3D[64];
        public static bool drawNodes = false;
        public static bool drawLines = false;
        public static bool drawFaces = false;
        public static int maxWallHeight = 0;
        public static double fov = 90;
        /// <summary>
        /// This starts at half of fov, and 90 gives 45, so change the two together.
        /// </summary>
        public static double halfFov = 45;
        public static double horizontalScale = 1;
        public static double verticalScale = 1;
        public static int textureWidth = 32;
        public static int textureHeight = 32;

        // Captain's log and transmissions.
        public static string[] captainsLog = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        public static byte captainsLogLine = 0;
        public static bool captainsLogOpen = false;
        public static string typedString = "";
        /// <summary>
        /// Every SendTransmission overload appends here with a -1 source for whatever it was not
        /// given. The newest entry is therefore always last.
        /// </summary>
        public static List<Transmission> transmissions = new List<Transmission>();
        /// <summary>
        /// SendTransmission sets this to the index of the entry it just added, so the new
        /// transmission is the one shown.
        /// </summary>
        public static int viewingTransmission = 0;
        public static bool transmissionsOpen = false;
        public static bool flashTransmission = false;
        public static long transmissionStaticUpdate = 0;

        /// <summary>
        /// The newest transmission, or null when there is none.
        /// </summary>
        public static Transmission GetLastTransmission()
        {
            if (transmissions.Count == 0)
            {
                return null;
            }
            // Count - 1 is the entry most recently added by SendTransmission. The Count check
            // above keeps this from being reached on an empty list.
            return transmissions[transmissions.Count - 1];
        }
    }
}
