namespace Startron
{
    /// <summary>
    /// What map tiles are: which join roads or wires, which can be mined, which tile an item is
    /// when it lies on the ground, and resetting the supply of roads.
    /// </summary>
    static class TileUtil
    {
        /// <summary>
        /// Roads (184 to 195) and the buildings a road leads to: habitat, mine, refinery, ship
        /// yard, solar panel and colony.
        /// </summary>
        public static bool ConnectsRoad(byte tile)
        {
            return (tile >= 184 && tile <= 195) || IsBuilding(tile) || tile == 103 || tile == 121;
        }

        /// <summary>
        /// Wires (196 unpowered, 197 to 203 powered) and the buildings a wire powers or is powered
        /// by.
        /// </summary>
        public static bool ConnectsWire(byte tile)
        {
            return (tile >= 196 && tile <= 203) || IsBuilding(tile);
        }

        /// <summary>
        /// Deposits are ground tiles 2 to 10 and 12 to 14, as the story's mine check has them.
        /// </summary>
        public static bool TileIsMinable(byte tile)
        {
            return (tile >= 2 && tile <= 10) || (tile >= 12 && tile <= 14);
        }

        /// <summary>
        /// An item lying on the ground is drawn as the tile of its own id (97 colonist, 128 to 144
        /// materials).
        /// </summary>
        public static byte GetTileFromResource(byte resource)
        {
            return resource;
        }

        /// <summary>
        /// Takes the supply off every road of the body (185 to 191 back to 184), so that it runs
        /// out from the colonies again while supplyTicks lasts. The whole map is reset, as roads
        /// anywhere may have been fed by the colony at (x, y).
        /// </summary>
        public static void ClearSupply(Entity entity, int x, int y)
        {
            for (int mapX = 0; mapX < entity.width; mapX++)
            {
                for (int mapY = 0; mapY < entity.height / 2; mapY++)
                {
                    if (entity.map[mapX, mapY] >= 185 && entity.map[mapX, mapY] <= 191)
                    {
                        entity.map[mapX, mapY] = 184;
                    }
                }
            }
        }

        /// <summary>
        /// The mine, refinery, ship yard and solar panel, which take both roads and wires.
        /// </summary>
        private static bool IsBuilding(byte tile)
        {
            return tile == 105 || tile == 107 || tile == 108 || tile == 110;
        }
    }
}
