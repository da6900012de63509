// Stand-in for Windows Media Player, which can't run here. Game.cs only creates these players on
// Windows; they take a URL and the play, stop and loop calls, and play nothing.
namespace WMPLib
{
    /// <summary>
    /// A media player. The class below is converted to it, as with the real interop types.
    /// </summary>
    public interface WindowsMediaPlayer
    {
        string URL { get; set; }
        WindowsMediaPlayerControls controls { get; }
        WindowsMediaPlayerSettings settings { get; }
    }

    /// <summary>
    /// The player itself. It keeps the URL and does nothing else.
    /// </summary>
    public class WindowsMediaPlayerClass : WindowsMediaPlayer
    {
        public string URL { get; set; }
        public WindowsMediaPlayerControls controls { get; } = new WindowsMediaPlayerControls();
        public WindowsMediaPlayerSettings settings { get; } = new WindowsMediaPlayerSettings();
    }

    /// <summary>
    /// Play and stop; both do nothing.
    /// </summary>
    public class WindowsMediaPlayerControls
    {
        public void play()
        {
        }

        public void stop()
        {
        }
    }

    /// <summary>
    /// Player modes such as "loop"; ignored.
    /// </summary>
    public class WindowsMediaPlayerSettings
    {
        public void setMode(string mode, bool value)
        {
        }
    }
}
