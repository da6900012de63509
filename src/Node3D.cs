namespace Startron
{
    /// <summary>
    /// A point of a 3-D map, with the values the renderer works out for it each frame.
    /// </summary>
    class Node3D
    {
        public double x;
        public double y;
        public double z;
        public double angleToNode;
        public double drawY;
        public double height;
        public int drawX;

        public Node3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
