namespace Startron
{
    /// <summary>
    /// The kinds of star at the centre of a system (System.type).
    /// </summary>
    static class SystemState
    {
        public const byte RED = 1;
        public const byte YELLOW = 2;
        public const byte BLUE = 3;
        public const byte WHITE = 4;
        public const byte BROWN = 5;
        public const byte BINARY = 6;
        public const byte NEUTRON = 7;
        public const byte NEBULA = 8;
        public const byte BLACK_HOLE = 9;
        public const byte WORM_HOLE = 10;
    }
}
