namespace Startron
{
    /// <summary>
    /// Values of GameState.location that the cargo bay tests.
    /// </summary>
    static class LocationState
    {
        public const byte IN_SYSTEM = 2;
    }
}
