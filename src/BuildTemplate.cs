namespace Startron
{
    /// <summary>
    /// A build or repair recipe: the tile (or damage id) and rows of {item id, amount needed}.
    /// </summary>
    class BuildTemplate
    {
        public byte tile;
        public int[,] resources;

        public BuildTemplate(byte tile, int[,] resources)
        {
            this.tile = tile;
            this.resources = resources;
        }
    }
}
