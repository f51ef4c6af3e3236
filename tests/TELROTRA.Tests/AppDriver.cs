using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELROTRA.Tests
{
    // Runs the app on the device stand-in as the start command does (one app per test process), on a
    // fresh preferences file whose IP points at the server stand-in.
    public static class AppDriver
    {
        static Device.Device device;

        public static string Host => Environment.GetEnvironmentVariable("TELROTRA_HOST") ?? "127.0.0.1";

        // Starts the app afresh; prefs are extra "KEY=value" lines of the preferences file.
        public static Device.Device Launch(params string[] prefs)
        {
            string file = Path.Combine(Path.GetTempPath(), "telrotra-test-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, new[] { "IP=" + Host }.Concat(prefs));
            Environment.SetEnvironmentVariable("TELROTRA_PREFS", file);
            if (device == null)
            {
                device = new Device.Device();
                device.Start();
            }
            else
            {
                device.Restart();
            }
            return device;
        }

        // Ends the app and starts it again on the same preferences.
        public static Device.Device Relaunch()
        {
            device.Restart();
            return device;
        }

        // A touch 200 ms after the previous one: RunIsBusyTaskAsync ignores a touch while the last is busy.
        public static void TapAfterPause(Device.Device d, string name)
        {
            System.Threading.Thread.Sleep(200);
            d.Tap(name);
        }

        // Waits for the alert whose "title / message" starts so, answers OK and lets the app settle.
        public static void AnswerAlert(Device.Device d, string start)
        {
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.StartsWith(start)), "alert: " + d.Alert);
            d.Answer(true);
            d.Settle();
        }

        // Chooses the days of the screen's S_DATE and E_DATE in their pickers.
        public static void DateRange(Device.Device d, DateTime from, DateTime to)
        {
            d.Type("S_DATE", from.ToString("yyyy-MM-dd"));
            d.Type("E_DATE", to.ToString("yyyy-MM-dd"));
        }

        // Waits for the page and for the app to settle.
        public static void At(Device.Device d, string page)
        {
            Assert.True(d.WaitFor(() => d.PageName == page), "expected " + page + ", shown: " + d.PageName + " " + d.Alert);
            d.Settle();
        }

        // The main menu, logged in as ADMIN in the materials warehouse division.
        public static Device.Device Login(string whDiv = "자재")
        {
            return Login(Launch("SERIAL=PDA-0001"), whDiv);
        }

        // Logs in on the login page that d is opening.
        public static Device.Device Login(Device.Device d, string whDiv = "자재")
        {
            At(d, "TELROTRA.LoginPage");
            d.Pick("WH_DIV", whDiv);
            d.Type("ID", "ADMIN");
            d.Type("PW", "admin");
            d.Tap("SUBMIT");
            At(d, "TELROTRA.MENU.MainMenuPage");
            return d;
        }

        // A screen opened from its main menu and sub-menu captions; waits for the class named by code.
        public static Device.Device OpenScreen(string mainMenu, string subMenu, string code, string whDiv = "자재")
        {
            return OpenScreen(mainMenu, subMenu, code, Login(whDiv));
        }

        // The same from the main menu where d stands.
        public static Device.Device OpenScreen(string mainMenu, string subMenu, string code, Device.Device d)
        {
            d.Tap(mainMenu);
            At(d, "TELROTRA.MENU.SubMenuPage");
            System.Threading.Thread.Sleep(200);
            d.Tap(subMenu);
            At(d, "TELROTRA." + code.Substring(0, 2) + "." + code);
            return d;
        }
    }
}
