namespace Startron
{
    /// <summary>
    /// A wall texture for the station's 3-D view. Colour 16 in the bitmap is transparent.
    /// bufferType 1 draws on the alpha layer, 2 on the beta layer, anything else is solid.
    /// </summary>
    class Texture
    {
        public short[,] bitmap;
        public int width;
        public int height;
        public byte bufferType;
        public bool drawsCeiling;
        public bool drawsFloor;
        public short lightCeiling;
        public short darkCeiling;
        public short lightFloor;
        public short darkFloor;

        public static implicit operator short[,](Texture texture) => texture.bitmap;
    }
}
