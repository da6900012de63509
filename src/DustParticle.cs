namespace Startron
{
    /// <summary>
    /// A dust particle pulled around a black hole or drifting in a nebula.
    /// </summary>
    class DustParticle
    {
        public float x;
        public float y;
        public float vx;
        public float vy;
        public int ticks;
        public short colour;

        public DustParticle(int x, int y, float vx, float vy, int ticks, short colour)
        {
            Initialise(x, y, vx, vy, ticks, colour);
        }

        public void Initialise(int x, int y, float vx, float vy, int ticks, short colour)
        {
            this.x = x;
            this.y = y;
            this.vx = vx;
            this.vy = vy;
            this.ticks = ticks;
            this.colour = colour;
        }
    }
}
