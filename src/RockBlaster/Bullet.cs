/*
 * Holds one bullet's direction, position and tick count; the constructor just calls Initialise, so
 * an existing Bullet can be reset in place.
 */
namespace Startron.RockBlaster
{
    class Bullet
    {
        public byte dir;
        public int x;
        public int y;
        public int ticks;

        public Bullet(byte dir, int x, int y)
        {
            Initialise(dir, x, y);

        }
        public void Initialise(byte dir, int x, int y)
        {
            this.dir = dir;
            this.x = x;
            this.y = y;
            ticks = RockBlasterConstant.ROCK_BLASTER_BULLET_TICKS;
        }
    }
}
