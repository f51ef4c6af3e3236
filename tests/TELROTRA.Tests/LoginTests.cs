/*
 * Checks login. The right password opens the main menu, and the choices come back filled in after
 * a relaunch; a wrong password raises MSG001, and a missing division raises MSG245.
 */
using Xunit;

namespace TELROTRA.Tests
{
    public class LoginTests
    {
        [Fact]
        public void RightPasswordOpensTheMenuAndTheChoicesComeBackNextTime()
        {
            var d = AppDriver.Login("금형");
            Assert.Equal("TELROTRA.MENU.MainMenuPage", d.PageName);
            // The same d is read after Relaunch. The login page shows the division, language, ID
            // and password of the previous login.
            AppDriver.Relaunch();
            AppDriver.At(d, "TELROTRA.LoginPage");
            Assert.Equal("금형", d.Text("WH_DIV"));
            Assert.Equal("한국어", d.Text("LANG"));
            Assert.Equal("ADMIN", d.Text("ID"));
            Assert.Equal("admin", d.Text("PW"));
        }

        [Fact]
        public void WrongPasswordShowsMSG001()
        {
            var d = AppDriver.Launch("SERIAL=PDA-0001");
            AppDriver.At(d, "TELROTRA.LoginPage");
            d.Pick("WH_DIV", "자재");
            d.Type("ID", "ADMIN");
            d.Type("PW", "wrong");
            d.Tap("SUBMIT");
            Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
            Assert.StartsWith("MSG001 / ", d.Alert);
            // Answering the alert leaves the user on the login page.
            d.Answer(true);
            Assert.Equal("TELROTRA.LoginPage", d.PageName);
        }

        [Fact]
        public void NoWarehouseDivisionShowsMSG245()
        {
            var d = AppDriver.Launch("SERIAL=PDA-0001");
            AppDriver.At(d, "TELROTRA.LoginPage");
            d.Type("ID", "ADMIN");
            d.Type("PW", "admin");
            d.Tap("SUBMIT");
            Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
            Assert.StartsWith("MSG245 / ", d.Alert);
        }
    }
}
