/*
 * Tuning values for the rock-shooting minigame: pool sizes, timing, rock sizes, health and scores,
 * and a play area whose coordinates run from 0 to the width and height inclusive.
 */
namespace Startron.RockBlaster
{
    class RockBlasterConstant
    {
        public const byte ROCK_BLASTER_BULLETS = 16;
        public const byte ROCK_BLASTER_BULLET_TICKS = 20;
        public const byte ROCK_BLASTER_ROCKS = 64;
        public const byte ROCK_BLASTER_SPAWN_RATE = 200;
        public const byte ROCK_BLASTER_BIG_ROCK_RADIUS = 6;
        public const byte ROCK_BLASTER_SMALL_ROCK_RADIUS = 3;
        public const byte ROCK_BLASTER_MINIMUM_HEALTH = 2;
        public const byte ROCK_BLASTER_MAXIMUM_HEALTH = 10;
        /// <summary>
        /// Health above this makes a rock big, with the big radius.
        /// </summary>
        public const byte ROCK_BLASTER_BIG_ROCK_THRESHOLD = 5;
        public const byte ROCK_BLASTER_BIG_ROCK_POINTS = 100;
        public const byte ROCK_BLASTER_SMALL_ROCK_POINTS = 10;
        public const byte ROCK_BLASTER_PLAY_AREA_WIDTH = 79;
        public const byte ROCK_BLASTER_PLAY_AREA_HEIGHT = 39;
    }
}
