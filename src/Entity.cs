namespace Startron
{
    /// <summary>
    /// A body or object in a star system: 1 rocks, 2 moon, 3 planet, 4 gas giant, 5 material,
    /// 6 ship, 7 station, 8 worm, 9 whale. Landable bodies have a map whose upper half is the ground
    /// and lower half the structure layer.
    /// </summary>
    class Entity
    {
        public short type;
        public byte subType;
        public string name;
        public int x;
        public int y;
        public int angle;
        public int distance;
        public Entity target;
        public byte varB;
        public byte[,] map;
        public int width;
        public int height;
        public short ratingScience;
        public short ratingTourism;
        public short ratingProduction;
        public int absentTime;
    }
}
