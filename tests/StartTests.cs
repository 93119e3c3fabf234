/*
 * Checks that launching with a 720 by 1280 screen makes a BaseActivity the app's activity and sets
 * the width that height scaling uses.
 */
using Shared;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchingTheSplashMakesBaseActivityTheAppsActivity()
        {
            Application.Activity = null;

            var activity = Host.Launch(720, 1280);

            Assert.IsType<BaseActivity>(activity);
            Assert.Equal(720, Application.CurrentWidth);
            Assert.Equal(20, Application.GetRealHeight(30));
        }
    }
}
