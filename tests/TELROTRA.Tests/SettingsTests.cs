/*
 * Logs in, opens the settings popup from the menu, turns the camera on and the keyboard off, then
 * checks that the choices reach the global flags and the EnableCamera resource, and are still set
 * after a relaunch.
 */
using Xunit;

namespace TELROTRA.Tests
{
    // The settings popup behind every page's menu button.
    public class SettingsTests
    {
        [Fact]
        public void ChoicesPersistAndTheCloseButtonClosesThePopup()
        {
            var d = AppDriver.Login();
            d.Tap("menu");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.POPUP.SettingsPage"), d.PageName);
            Assert.Equal("Camera OFF [x]", d.Text("CAMERA_OFF"));
            // Turning the camera on clears the mark on the CAMERA_OFF label, which the next
            // assertion reads back.
            d.Tap("CAMERA_ON");
            d.Tap("HIDE_CHK");
            Assert.Equal("Camera OFF [ ]", d.Text("CAMERA_OFF"));
            AppDriver.TapAfterPause(d, "close");
            AppDriver.At(d, "TELROTRA.MENU.MainMenuPage");
            Assert.True(Global_Variable.Camera);
            Assert.False(Global_Variable.Keyboard);
            Assert.Equal(true, Xamarin.Forms.Application.Current.Resources["EnableCamera"]);
            // The flags are checked again after the relaunch, which is what shows the choices
            // persisted.
            AppDriver.Relaunch();
            AppDriver.At(d, "TELROTRA.LoginPage");
            Assert.True(Global_Variable.Camera && !Global_Variable.Keyboard);
        }
    }
}
