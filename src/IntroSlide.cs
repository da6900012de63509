namespace Startron
{
    /// <summary>
    /// One slide of the intro. Mode 0 shows one image, 1 alternates two, 2 cycles three and 3 shows
    /// two side by side. displayFor counts 100 ms frames.
    /// </summary>
    class IntroSlide
    {
        public byte mode;
        public bool hasImage1;
        public bool hasImage2;
        public bool hasImage3;
        public short[,] image1;
        public short[,] image2;
        public short[,] image3;
        public string topLine;
        public string middleLine;
        public string bottomLine;
        public short displayFor;
    }
}
