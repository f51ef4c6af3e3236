/*
 * Shows the splash layout, then on resume hands off to MainActivity after a short delay and
 * finishes itself, so the splash is not left behind on the back stack.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace TELROTRA.Droid
{
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = false, NoHistory = true)]
    public class SplashActivity : Activity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.splash);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Starts the hand-off on a thread-pool task so OnResume returns immediately.
            Task startupWork = new Task(() =>
            {
                SimulateStartup();
            });

            startupWork.Start();
        }

        async void SimulateStartup()
        {
            await Task.Delay(100);
            Intent myIntent = new Intent(this, typeof(MainActivity));
            // ClearTop with SingleTop reuses an existing MainActivity instead of stacking a new
            // one; NoAnimation and the zero fade duration skip the transition.
            myIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop
   | ActivityFlags.NoAnimation);
            Window.TransitionBackgroundFadeDuration = 0;
            StartActivity(myIntent);
            Finish();
        }
    }
}
