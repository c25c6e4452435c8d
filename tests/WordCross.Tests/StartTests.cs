/*
 * A fresh storage directory opens straight into level 1, while a device that has finished a level
 * restarts on the home screen and resumes at level 2.
 */
using Xunit;

namespace WordCross.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void NewDeviceOpensLevelOneAndReturningOneTheHomeScreen()
        {
            Assert.Contains("LEVEL 1", Start());
            Run("swipe CAT", "swipe ACT", "tap NextLevel");
            Assert.Contains("LEVEL 2", Screen);
            string home = Start();
            Assert.Contains("Play", home);
            Assert.Contains("LEVEL 2", Run("tap Play"));
        }
    }
}
