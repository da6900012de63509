namespace Startron
{
    /// <summary>
    /// Values of GameState.mode. 0 ends the program.
    /// </summary>
    static class MenuState
    {
        public const byte CREDITS = 1;
        public const byte INTRO = 2;
        public const byte MENU = 3;
        public const byte GAME = 4;
    }
}
