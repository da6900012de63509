using System.Collections.Generic;

namespace Startron
{
    /// <summary>
    /// Fixed game data: directions, the interaction colour, the shop, build and repair tables, the
    /// loot table, the dither pattern, the languages and the glyphs and images of things.
    /// Item ids: 97 colonist, 128 to 144 materials and parts (mining a deposit tile t gives t + 127).
    /// </summary>
    static class Constant
    {
        // Directions, as shipDirection uses them: 0 up, 1 right, 2 down, 3 left.
        public const byte NORTH = 0;
        public const byte EAST = 1;
        public const byte SOUTH = 2;
        public const byte WEST = 3;

        /// <summary>
        /// Colour of things that can be interacted with (the same blue the buttons use).
        /// </summary>
        public const short INTERACT = 1;

        /// <summary>
        /// Rows of {add-on id, price} in the order the shop lists them: grabber, wormhole drive,
        /// pink, mint and cyan thrusters. Ids 3, 5 and 4 are engine colours.
        /// </summary>
        public static int[,] ADDONS_MENU = new int[,]
        {
            { 1, 300 },
            { 2, 900 },
            { 3, 150 },
            { 5, 150 },
            { 4, 150 },
        };

        // Shop rows of {item id, buy price, sell price}. Each has at least four rows, as the shop
        // list wraps only once.
        public static int[,] BAR_MENU = new int[,]
        {
            { 97, 60, 30 },
            { 131, 12, 6 },
            { 135, 15, 7 },
            { 140, 25, 12 },
        };

        public static int[,] PARTS_MENU = new int[,]
        {
            { 142, 80, 40 },
            { 143, 60, 30 },
            { 128, 45, 22 },
            { 134, 20, 10 },
            { 133, 25, 12 },
        };

        public static int[,] PIRATE_MENU = new int[,]
        {
            { 138, 90, 60 },
            { 130, 70, 45 },
            { 132, 40, 25 },
            { 142, 60, 45 },
            { 136, 35, 20 },
        };

        public static int[,] SCRAP_MENU = new int[,]
        {
            { 144, 5, 3 },
            { 134, 15, 8 },
            { 139, 8, 4 },
            { 141, 10, 5 },
            { 129, 20, 10 },
            { 136, 30, 15 },
            { 137, 12, 6 },
        };

        /// <summary>
        /// What the surface build menu offers: road, wire, habitat, mine, refinery, ship yard and
        /// solar panel (the power source). Roads (184) and wires (196) go on the ground layer;
        /// the buildings, the refinery among them, stand on the structure layer.
        /// The mine costs exactly what story3 waits for.
        /// </summary>
        public static BuildTemplate[] BUILD_MENU = new BuildTemplate[]
        {
            new BuildTemplate(184, new int[,] { { 139, 1 } }),
            new BuildTemplate(196, new int[,] { { 133, 1 } }),
            new BuildTemplate(103, new int[,] { { 134, 4 }, { 139, 2 }, { 136, 2 } }),
            new BuildTemplate(105, new int[,] { { 133, 2 }, { 128, 1 }, { 129, 1 }, { 136, 4 }, { 141, 7 } }),
            new BuildTemplate(107, new int[,] { { 134, 6 }, { 133, 3 }, { 141, 4 }, { 142, 1 } }),
            new BuildTemplate(108, new int[,] { { 134, 10 }, { 133, 4 }, { 142, 2 }, { 143, 2 } }),
            new BuildTemplate(110, new int[,] { { 129, 2 }, { 133, 2 }, { 128, 1 } }),
        };

        /// <summary>
        /// Repair costs by damage id: 1 cosmos drive, 2 system drive, 3 communications, 4 telepopper.
        /// </summary>
        public static BuildTemplate[] REPAIR_MENU = new BuildTemplate[]
        {
            new BuildTemplate(1, new int[,] { { 142, 2 }, { 134, 2 } }),
            new BuildTemplate(2, new int[,] { { 142, 1 }, { 134, 1 } }),
            new BuildTemplate(3, new int[,] { { 128, 1 }, { 133, 1 } }),
            new BuildTemplate(4, new int[,] { { 143, 1 }, { 128, 1 } }),
        };

        /// <summary>
        /// Rows of {item id, largest amount + 1, cumulative threshold out of 100}.
        /// </summary>
        public static byte[,] MATERIAL_LOOT_TABLE = new byte[,]
        {
            { 134, 4, 30 },
            { 136, 3, 50 },
            { 133, 3, 65 },
            { 141, 5, 80 },
            { 128, 2, 88 },
            { 129, 2, 94 },
            { 142, 2, 100 },
        };

        // The band between lit and dark walls, rows running from mostly dark to mostly clear.
        public static int DITHER_WIDTH = 4;
        public static int DITHER_HEIGHT = 3;
        public static bool[,] DITHER_PATTERN = new bool[,]
        {
            { true, true, true, false },
            { false, true, false, true },
            { false, false, true, false },
        };

        /// <summary>
        /// Language codes; each is also the text key of its own name.
        /// </summary>
        public static string[] LANGUAGES = { "en", "de" };

        /// <summary>
        /// Glyphs of entity types in the system view and its list.
        /// </summary>
        public static Dictionary<short, char> ENTITY_CHARACTERS = new Dictionary<short, char>
        {
            { 1, '∙' },
            { 2, '○' },
            { 3, '●' },
            { 4, 'Θ' },
            { 5, '▪' },
            { 6, '♦' },
            { 7, '◘' },
            { 8, '§' },
            { 9, 'Ω' },
        };

        /// <summary>
        /// Glyphs of system types on the galaxy map.
        /// </summary>
        public static Dictionary<byte, char> SYSTEM_CHARACTERS = new Dictionary<byte, char>
        {
            { 1, '•' },
            { 2, '☼' },
            { 3, '*' },
            { 4, '+' },
            { 5, 'o' },
            { 6, '∞' },
            { 7, '·' },
            { 8, '≈' },
            { 9, '○' },
            { 10, '@' },
        };

        /// <summary>
        /// Glyphs of structure tiles, shown beside their names.
        /// </summary>
        public static Dictionary<byte, char> STRUCTURE_CHARACTERS = new Dictionary<byte, char>
        {
            { 97, '☺' },
            { 103, '⌂' },
            { 104, '◘' },
            { 105, 'Æ' },
            { 107, 'Å' },
            { 108, '∩' },
            { 110, '≡' },
            { 121, '⌂' },
            { 184, '┼' },
            { 196, '┼' },
        };

        /// <summary>
        /// Preview images of the buildable tiles, 16 by 14 (the art is missing, so they are blank).
        /// </summary>
        public static Dictionary<byte, short[,]> BUILDING_IMAGES = new Dictionary<byte, short[,]>
        {
            { 184, new short[16, 14] },
            { 196, new short[16, 14] },
            { 103, new short[16, 14] },
            { 105, new short[16, 14] },
            { 107, new short[16, 14] },
            { 108, new short[16, 14] },
            { 110, new short[16, 14] },
        };
    }
}
