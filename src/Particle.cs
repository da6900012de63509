namespace Startron
{
    /// <summary>
    /// An engine or spark particle. dir 0 to 7 moves it each step, 8 leaves it in place.
    /// </summary>
    class Particle
    {
        public byte dir;
        public int x;
        public int y;
        public int ticks;
        public short colour;
        public short lowColour;

        public Particle(byte dir, int x, int y, int ticks, short colour)
        {
            Initialise(dir, x, y, ticks, colour);
        }

        /// <summary>
        /// Reuses the particle. The low colour is the dark variant of a bright console colour.
        /// </summary>
        public void Initialise(byte dir, int x, int y, int ticks, short colour)
        {
            this.dir = dir;
            this.x = x;
            this.y = y;
            this.ticks = ticks;
            this.colour = colour;
            lowColour = colour >= 8 ? (short)(colour - 8) : colour;
        }
    }
}
