namespace Startron
{
    /// <summary>
    /// Fixed byte arrays used as sets (add-ons, damages, collectibles); 0 is an empty slot.
    /// </summary>
    static class AttributeUtil
    {
        public static bool Contains(byte[] set, int value)
        {
            foreach (byte b in set)
            {
                if (b == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts the value into the first empty slot. False when it is already there or the set
        /// is full.
        /// </summary>
        public static bool Add(byte[] set, int value)
        {
            if (Contains(set, value))
            {
                return false;
            }
            for (int i = 0; i < set.Length; i++)
            {
                if (set[i] == 0)
                {
                    set[i] = (byte)value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the slot holding the value; the other slots keep their places.
        /// </summary>
        public static bool Remove(byte[] set, int value)
        {
            for (int i = 0; i < set.Length; i++)
            {
                if (set[i] == value)
                {
                    set[i] = 0;
                    return true;
                }
            }
            return false;
        }
    }
}
