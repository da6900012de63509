/*
 * Shared static state for one run, read by rendering and changed by processing. alive starts
 * false, so play only begins once space triggers a reset.
 */
namespace Startron.RockBlaster
{
    class RockBlasterGameState
    {
        public static bool alive;
        public static byte shipDirection = 0;
        public static int shipX = 40;
        public static int shipY = 20;
        public static int lastBullet = 0;
        public static int lastRock = 0;
        public static int rockTicks = 0;
        public static int points = 0;
        public static Bullet[] bullets = new Bullet[RockBlasterConstant.ROCK_BLASTER_BULLETS];
        public static Rock[] rocks = new Rock[RockBlasterConstant.ROCK_BLASTER_ROCKS];
    }
}
