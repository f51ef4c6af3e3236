/*
 * Drives the hardware back key: on the login page it asks whether to exit, and the exit can be
 * declined; deeper in, each press undoes one layer, the settings popup first, then the sub-menu
 * page.
 */
using Xunit;

namespace TELROTRA.Tests
{
    // The hardware back key.
    public class BackKeyTests
    {
        [Fact]
        public void OnTheLoginPageItAsksToExit()
        {
            var d = AppDriver.Launch("SERIAL=PDA-0001");
            AppDriver.At(d, "TELROTRA.LoginPage");
            d.Back();
            Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
            Assert.StartsWith("EXIT / ", d.Alert);
            // Answering No keeps the login page shown.
            d.Answer(false);
            Assert.Equal("TELROTRA.LoginPage", d.PageName);
        }

        [Fact]
        public void ElsewhereItClosesThePopupFirstThenGoesBackOnePage()
        {
            var d = AppDriver.Login();
            d.Tap("자재관리");
            AppDriver.At(d, "TELROTRA.MENU.SubMenuPage");
            AppDriver.TapAfterPause(d, "menu");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.POPUP.SettingsPage"), d.PageName);
            // The popup closes and the sub-menu page beneath it shows again.
            d.Back();
            AppDriver.At(d, "TELROTRA.MENU.SubMenuPage");
            System.Threading.Thread.Sleep(200);
            d.Back();
            AppDriver.At(d, "TELROTRA.MENU.MainMenuPage");
        }
    }
}
