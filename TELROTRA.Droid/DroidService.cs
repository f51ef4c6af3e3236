using System.Data;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using TELROTRA.Droid.WebReference;
using TELROTRA.Interfaces;
using Xamarin.Essentials;

namespace TELROTRA.Droid
{
    /// <summary>
    /// The Android side of IDroidService: web calls through the service proxy, sounds, text
    /// measuring, the Enter key, toasts, downloads and the package installer.
    /// </summary>
    public class DroidService : IDroidService
    {
        public Task<DataSet> ExecuteWebService_PDA(string procName, string[] paramName, object[] paramValue, string[] outCursor)
        {
            // The SOAP call blocks, so it runs off the UI thread.
            return Task.Run(() =>
            {
                using (var svc = new TELROTRA_WebSvr { Url = Global_Variable.WebUrl })
                    return svc.ExecuteWebService_PDA(procName, paramName, paramValue, outCursor);
            });
        }

        public double CalculateWidth(string text) => new Paint { TextSize = 16 }.MeasureText(text);

        public void PlayAudioFile(Sound sound)
        {
            var player = MediaPlayer.Create(Application.Context, sound == Sound.OK ? Resource.Raw.ok : Resource.Raw.ng);
            player.Start();
        }

        // The key is sent from a worker thread: Instrumentation waits for it and refuses the UI thread.
        public void EnterKeyboard() => Task.Run(() => new Instrumentation().SendKeyDownUpSync(Keycode.Enter));

        public string GetPublicDownloadPath() =>
            Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;

        public Task InstallApp(string path)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(path)), "application/vnd.android.package-archive");
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
            Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public async Task<bool> AskForRequiredPermission() =>
            await Permissions.RequestAsync<Permissions.StorageRead>() == PermissionStatus.Granted;

        public void ShowToast(string msg) =>
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Toast.MakeText(Application.Context, msg, ToastLength.Short).Show());
    }
}
