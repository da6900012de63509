namespace Startron
{
    /// <summary>
    /// The inventory is 32 rows of {item id, count}; a row is empty when its id or count is 0.
    /// </summary>
    static class InventoryUtil
    {
        public static int GetAmount(short[,] inv, int item)
        {
            int amount = 0;
            for (int i = 0; i < inv.GetLength(0); i++)
            {
                if (inv[i, 0] == item && inv[i, 1] > 0)
                {
                    amount += inv[i, 1];
                }
            }
            return amount;
        }

        public static bool Contains(short[,] inv, int item)
        {
            return GetAmount(inv, item) > 0;
        }

        /// <summary>
        /// Adds to the row holding the item, else fills the first empty row. False when every
        /// row holds something else.
        /// </summary>
        public static bool Give(short[,] inv, int item, int amount = 1)
        {
            for (int i = 0; i < inv.GetLength(0); i++)
            {
                if (inv[i, 0] == item && inv[i, 1] > 0)
                {
                    inv[i, 1] = (short)(inv[i, 1] + amount);
                    return true;
                }
            }
            for (int i = 0; i < inv.GetLength(0); i++)
            {
                if (inv[i, 0] == 0 || inv[i, 1] <= 0)
                {
                    inv[i, 0] = (short)item;
                    inv[i, 1] = (short)amount;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the amount from the rows holding the item, emptying the rows that run out.
        /// False when there was less than the amount (what there was is taken).
        /// </summary>
        public static bool Take(short[,] inv, int item, int amount = 1)
        {
            for (int i = 0; i < inv.GetLength(0) && amount > 0; i++)
            {
                if (inv[i, 0] == item && inv[i, 1] > 0)
                {
                    int taken = inv[i, 1] < amount ? inv[i, 1] : amount;
                    inv[i, 1] = (short)(inv[i, 1] - taken);
                    amount -= taken;
                    if (inv[i, 1] == 0)
                    {
                        inv[i, 0] = 0;
                    }
                }
            }
            return amount == 0;
        }

        /// <summary>
        /// Credits what a body earned while it was left alone: each point of its science, tourism
        /// and production ratings pays a tenth of a chit per unit of factor (a unit is ten clock
        /// ticks).
        /// </summary>
        public static void ApplyRates(Entity entity, float factor)
        {
            if (factor <= 0)
            {
                return;
            }
            int ratings = entity.ratingScience + entity.ratingTourism + entity.ratingProduction;
            GameState.chits += (int)(ratings * factor / 10);
        }
    }
}
