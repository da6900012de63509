namespace Startron
{
    /// <summary>
    /// A star system on the cosmos map. n, s, e and w hold the index of the linked system on that
    /// side, or -1 where there is none.
    /// </summary>
    class System
    {
        public string name;
        public byte type;
        public byte flag;
        public bool visited;
        public int x;
        public int y;
        public int n = -1;
        public int s = -1;
        public int e = -1;
        public int w = -1;
        public Entity[] entities;
    }
}
