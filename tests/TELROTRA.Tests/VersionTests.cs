/*
 * Taps the login page's version label and checks the alert against the server's update file, whose
 * VersionCode is 1. With the build forced to 0, accepting the update must log UpdatingPage and
 * APK.APK and leave the APK in Download.
 */
using System.IO;
using Xunit;

namespace TELROTRA.Tests
{
    // The version check behind the login page's version label, against the stand-in's update.xml (VersionCode 1).
    public class VersionTests
    {
        [Fact]
        public void NewerVersionIsDownloadedAndHandedToTheInstaller()
        {
            var d = AppDriver.Launch("SERIAL=PDA-0001");
            AppDriver.At(d, "TELROTRA.LoginPage");
            string apk = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory("Download").AbsolutePath, "APK.APK");
            // Deleting first means the later File.Exists check can only pass on a fresh download.
            File.Delete(apk);
            // Build 0 is below VersionCode 1, so the newer-version alert is chosen.
            Xamarin.Essentials.VersionTracking.CurrentBuild = "0";
            try
            {
                d.Tap("CURRENT_VERSION");
                Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
                Assert.Equal("New version 1.0 / Release notes : \nInitial release.", d.Alert);
                // WaitForLine then matches only log lines written after accepting.
                int from = d.LogCount;
                d.Answer(true);
                Assert.True(d.WaitForLine("UpdatingPage", from), string.Join("\n", d.Log));
                Assert.True(d.WaitForLine("APK.APK", from), string.Join("\n", d.Log));
                Assert.True(File.Exists(apk));
            }
            finally
            {
                // Cleared in finally so the forced build can't leak into later tests.
                Xamarin.Essentials.VersionTracking.CurrentBuild = null;
            }
        }

        [Fact]
        public void SameVersionSaysItIsTheLatest()
        {
            var d = AppDriver.Launch("SERIAL=PDA-0001");
            AppDriver.At(d, "TELROTRA.LoginPage");
            // Without the override, the installed build is expected to equal VersionCode 1.
            d.Tap("CURRENT_VERSION");
            Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
            Assert.Equal("Version check / Latest version already installed.", d.Alert);
        }
    }
}
