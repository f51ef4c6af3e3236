/*
 * Starts the app with no SERIAL line so that the serial page shows, then checks where a known,
 * unknown or empty serial leads, and what happens when the server cannot be reached.
 */
using Xunit;

namespace TELROTRA.Tests
{
    // Registering the terminal's serial on the first page.
    public class SerialTests
    {
        [Fact]
        public void RegisteredSerialOpensLoginAndIsStoredForTheNextStart()
        {
            var d = AppDriver.Launch();
            Assert.True(d.WaitFor(() => d.IsShown("Serial") && d.IsShown("Next")), "serial field not shown");
            // The lower-case serial is still accepted and leads to login.
            d.Type("Serial", "pda-0001");
            AppDriver.At(d, "TELROTRA.LoginPage");
            AppDriver.Relaunch();
            AppDriver.At(d, "TELROTRA.LoginPage");
            // After the restart, no log line mentions Serial, so the stored serial took the app
            // straight to login.
            Assert.DoesNotContain(d.Log, l => l.Contains("Serial"));
        }

        [Fact]
        public void UnknownOrEmptySerialStaysOnTheSerialPage()
        {
            var d = AppDriver.Launch();
            Assert.True(d.WaitFor(() => d.IsShown("Serial")), "serial field not shown");
            d.Type("Serial", "NO-SUCH-PDA");
            d.Settle();
            // An unknown serial gives no alert; the app stays on the serial page.
            Assert.Equal("TELROTRA.MainPage", d.PageName);
            Assert.True(d.IsShown("Serial") && d.IsShown("Next"));
            System.Threading.Thread.Sleep(200);
            d.Type("Serial", "");
            Assert.True(d.WaitFor(() => d.Alert != null), "no warning");
            Assert.Equal("Warring / 시리얼 정보를 입력해주세요.", d.Alert);
        }

        [Fact]
        public void UnreachableServerOffersRestartWhichChecksAgain()
        {
            // Nothing listens there: a later line of the preferences file wins over the driver's IP.
            var d = AppDriver.Launch("IP=127.0.0.254");
            Assert.True(d.WaitFor(() => d.Alert == "오류 / 인터넷 접속 오류입니다."), "alert: " + d.Alert);
            // Log lines from here on belong to the check that answering OK starts.
            int from = d.LogCount;
            d.Answer(true);
            Assert.True(d.WaitForLine("인터넷 접속 오류입니다.", from), "no second check");
        }
    }
}
