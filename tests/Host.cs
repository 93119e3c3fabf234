using Android.Content;
using Shared;
using Shared.Droid;
using Xunit;

// The tests share the app's static state (Application.Activity, the device), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The host's part: the device's screen and the app's start.</summary>
    static class Host
    {
        public static BaseActivity Launch(int width = 1080, int height = 1920)
        {
            Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels = width;
            Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels = height;
            var device = new Android.App.Application();
            device.StartActivity(new Intent(device, typeof(SplashActivity)));
            return (BaseActivity)Application.Activity;
        }
    }
}
