namespace Startron
{
    /// <summary>
    /// Texts that are put together from several language keys.
    /// </summary>
    static class LanguageUtil
    {
        /// <summary>
        /// A crew member's name (key crew.set.nameIndex) followed by the species of the frame set
        /// (key species.set), for example "Mira (felid)".
        /// </summary>
        public static string GetCrewName(byte set, byte nameIndex)
        {
            return GameState.text.GetText("crew." + set + "." + nameIndex) + " (" + GameState.text.GetText("species." + set) + ")";
        }
    }
}
