namespace Startron
{
    /// <summary>
    /// A 3-D map of nodes, faces and lines. The last* counts say how many of each have been added.
    /// </summary>
    class Map3D
    {
        public Node3D[] nodes;
        public Face3D[] faces;
        public Line3D[] lines;
        public int lastNode = 0;
        public int lastFace = 0;
        public int lastLine = 0;
        public bool drawCeiling;
        public bool drawFloor;

        public Map3D(int maxNodes, int maxFaces, int maxLines, bool drawCeiling, bool drawFloor)
        {
            nodes = new Node3D[maxNodes];
            faces = new Face3D[maxFaces];
            lines = new Line3D[maxLines];
            this.drawCeiling = drawCeiling;
            this.drawFloor = drawFloor;
        }

        /// <summary>
        /// Stores the next node, with every coordinate multiplied by 4.
        /// </summary>
        public void AddNode(double x, double y, double z)
        {
            nodes[lastNode] = new Node3D(x * 4.0, y * 4.0, z * 4.0);
            lastNode++;
        }

        public void AddFace(int nodeIndexA, int nodeIndexB, int textureIndex)
        {
            faces[lastFace] = new Face3D(nodeIndexA, nodeIndexB, textureIndex);
            lastFace++;
        }

        public void AddLine(bool top, int nodeIndexA, int nodeIndexB, short lightColour, short darkColour)
        {
            lines[lastLine] = new Line3D { top = top, nodeIndexA = nodeIndexA, nodeIndexB = nodeIndexB, lightColour = lightColour, darkColour = darkColour };
            lastLine++;
        }
    }
}
