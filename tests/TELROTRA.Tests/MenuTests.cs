/*
 * Checks the sub-menu: a known code opens its screen class, titled with caption and code; an
 * unregistered one shows an Exception alert and stays put.
 */
using Xunit;

namespace TELROTRA.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SubMenuOpensTheScreenNamedByItsCodeWithItsTitle()
        {
            var d = AppDriver.OpenScreen("자재관리", "자재입고확정", "MM0012");
            Assert.Equal("자재입고확정(MM0012)", d.Text("TITLE"));
        }

        [Fact]
        public void SubMenuCodeWithoutAClassShowsTheExceptionBox()
        {
            var d = AppDriver.Login();
            // The main menu shows no 뒤로 entry.
            Assert.DoesNotContain("뒤로", d.Show());
            d.Tap("자재관리");
            AppDriver.At(d, "TELROTRA.MENU.SubMenuPage");
            AppDriver.TapAfterPause(d, "미등록화면");
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.EndsWith("/ Exception")), d.Alert);
            d.Answer(true);
            // After the alert, the sub-menu page is still shown.
            Assert.Equal("TELROTRA.MENU.SubMenuPage", d.PageName);
        }
    }
}
