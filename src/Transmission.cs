namespace Startron
{
    /// <summary>
    /// A message with the portrait frame of its sender. Lines of the text are split on "<br/>".
    /// </summary>
    class Transmission
    {
        public byte frame;
        public int systemIndex;
        public int entityIndex;
        public int x;
        public int y;
        public string text;
        public int lineCount;
        public bool seen = false;

        public Transmission(byte frame, int systemIndex, int entityIndex, int x, int y, string text)
        {
            this.frame = frame;
            this.systemIndex = systemIndex;
            this.entityIndex = entityIndex;
            this.x = x;
            this.y = y;
            this.text = text;
            lineCount = text.Split("<br/>").Length;
        }
    }
}
