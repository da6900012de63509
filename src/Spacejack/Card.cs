namespace Startron.Spacejack
{
    /// <summary>
    /// A playing card. face is 0 to 51: the suit is face / 13 and the rank face % 13, where rank 0
    /// is the ace. The card moves from (x, y) towards its destination.
    /// </summary>
    class Card
    {
        public byte face;
        public bool shown;
        public int x;
        public int y;
        public int destinationX;
        public int destinationY;
        public bool sideways;

        public Card(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            this.face = face;
            this.shown = shown;
            this.x = x;
            this.y = y;
            this.destinationX = destinationX;
            this.destinationY = destinationY;
            this.sideways = sideways;
        }
    }
}
