namespace Startron
{
    /// <summary>
    /// System types that hold no law, where a station can hide a pirate shop.
    /// </summary>
    static class SystemType
    {
        public const byte ASTEROID_FIELD = 9;
        public const byte LAWLESS = 10;
    }
}
