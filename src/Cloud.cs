namespace Startron
{
    /// <summary>
    /// A cloud over a planet's surface.
    /// </summary>
    class Cloud
    {
        public int x;
        public int y;
        public bool big;
    }
}
