using Startron;
using Xunit;

namespace Startron.Tests
{
    public class CaptainsLogTests
    {
        [Fact]
        public void DownMovesToTheNextLineAndWrapsKeepingWhatWasTyped()
        {
            GameState.keyLock = false;
            GameState.captainsLog = new string[16];
            for (int i = 0; i < 16; i++)
            {
                GameState.captainsLog[i] = "";
            }
            GameState.captainsLogLine = 14;
            GameState.typedString = "fuel low";
            Input input = new Input();

            input.downKey = true;
            CaptainsLogProcessing.Process(input);
            Assert.Equal(15, GameState.captainsLogLine);
            Assert.Equal("fuel low", GameState.captainsLog[14]);

            GameState.typedString = "last line";
            input.downKey = false;
            input.enterKey = true;
            CaptainsLogProcessing.Process(input);
            Assert.Equal(0, GameState.captainsLogLine);
            Assert.Equal("last line", GameState.captainsLog[15]);
            Assert.Equal("", GameState.typedString);

            input.enterKey = false;
            input.upKey = true;
            CaptainsLogProcessing.Process(input);
            Assert.Equal(0, GameState.captainsLogLine);
            // Put back for the other tests, which share the static GameState.
            GameState.captainsLogLine = 0;
        }
    }
}
