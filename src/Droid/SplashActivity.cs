/*
 * Launcher activity that starts BaseActivity at once and then finishes, so going back from
 * BaseActivity does not return here.
 */
using Android.App;
using Android.OS;
using Android.Views;

namespace Shared.Droid
{
    [Activity(MainLauncher = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Android.Content.Intent(this, typeof(BaseActivity)));
            Finish();
        }
    }
}
