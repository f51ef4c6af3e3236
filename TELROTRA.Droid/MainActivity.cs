using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using TELROTRA.Interfaces;
using Xamarin.Forms;

namespace TELROTRA.Droid
{
    /// <summary>
    /// The app's screen: initialises Xamarin.Forms, offers the Android services to the shared code,
    /// turns the hardware scanner's broadcasts into scans and loads the app.
    /// </summary>
    [Activity(Label = "TELROTRA", Theme = "@style/MainTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // The hardware scanner's broadcast: its action and the extras that carry the scanned text.
        public const string ScanAction = "android.intent.ACTION_DECODE_DATA";
        public static readonly string[] ScanExtras = { "barcode_string" };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Rg.Plugins.Popup.Popup.Init(this);
            Forms.Init(this, savedInstanceState);
            DependencyService.Register<IDroidService, DroidService>();
            RegisterReceiver(new ScanBroadcastReceiver(ScanExtras), new IntentFilter(ScanAction));

            LoadApplication(new App());
        }

        /// <summary>
        /// The back key closes the top popup unless it handles the key; without a popup the page decides.
        /// </summary>
        public override void OnBackPressed()
        {
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }
    }
}
