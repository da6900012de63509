/*
 * Holds one rock's position, velocity, rotation angle, rotational velocity and health as plain
 * public fields.
 */
namespace Startron.RockBlaster
{
    class Rock
    {
        public int angle;
        public int rotationalVelocity;
        public int health;
        public float x;
        public float y;
        public float vx;
        public float vy;

        public Rock(int x, int y, float vx, float vy, int angle, int rotationalVelocity, int health)
        {
            Initialise(x, y, vx, vy, angle, rotationalVelocity, health);
        }

        /// <summary>
        /// Position arrives as whole numbers and is widened into the float fields; the constructor
        /// only delegates here, so an existing Rock can be reset in place with the same call.
        /// </summary>
        public void Initialise(int x, int y, float vx, float vy, int angle, int rotationalVelocity, int health)
        {
            this.x = x;
            this.y = y;
            this.vx = vx;
            this.vy = vy;
            this.angle = angle;
            this.rotationalVelocity = rotationalVelocity;
            this.health = health;
        }
    }
}
