namespace Startron
{
    /// <summary>
    /// Values of Entity.type as the bridge view names them.
    /// </summary>
    static class EntityState
    {
        public const short PLANET = 1;
        public const short MOON = 2;
        public const short TERRESTRIAL = 3;
        public const short ANOMALY = 4;
        public const short DEAD_SPACECRAFT = 5;
        public const short SHIP = 6;
        public const short WORMHOLE = 7;
        public const short PIRATE = 8;
        public const short STATION = 9;
    }
}
