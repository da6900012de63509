namespace Startron
{
    /// <summary>
    /// A line of a 3-D map between two nodes, at their height (top) or mirrored below.
    /// </summary>
    class Line3D
    {
        public bool top;
        public int nodeIndexA;
        public int nodeIndexB;
        public short lightColour;
        public short darkColour;
    }
}
