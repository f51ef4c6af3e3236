using Xunit;

namespace TELROTRA.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SubMenuCodeWithoutAClassShowsTheExceptionBox()
        {
            var d = AppDriver.Login();
            Assert.DoesNotContain("뒤로", d.Show());
            d.Tap("자재관리");
            AppDriver.At(d, "TELROTRA.MENU.SubMenuPage");
            int from = d.LogCount;
            System.Threading.Thread.Sleep(200);
            d.Tap("미등록화면");
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.EndsWith("/ Exception")), d.Alert);
            d.Answer(true);
            Assert.Equal("TELROTRA.MENU.SubMenuPage", d.PageName);
        }
    }
}
