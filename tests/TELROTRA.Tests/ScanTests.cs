/*
 * Checks the three ways a code reaches MM0012's RECEIVE_CD field: the hardware scanner, the camera
 * page and a gallery image decoded on that page. Open launches the app with the given preferences
 * plus a fixed SERIAL, logs in and opens the screen, so each test chooses camera mode up front
 * with CAMERA=True. AssertScanned takes a log position recorded before the scan and needs both the
 * upper-cased text in the field and a LoadingPage popup logged after that point, which shows that
 * the field's Completed handler ran. The last test uses MM0041 to show that a location scan moves
 * focus to the lot field on its own.
 */
using System.IO;
using DevExpress.XamarinForms.Editors;
using Xunit;

namespace TELROTRA.Tests
{
    // Scanning into a screen's scan field: the hardware scanner, the camera and a gallery image
    // (MM0012's receipt field, whose Completed loads the receipt).
    public class ScanTests
    {
        static Device.Device Open(params string[] prefs)
        {
            // SERIAL=PDA-0001 is always appended, so Open() with no preferences still sets a
            // serial; the result of Login is passed to OpenScreen.
            var d = AppDriver.Launch(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(prefs, "SERIAL=PDA-0001")));
            return AppDriver.OpenScreen("자재관리", "자재입고확정", "MM0012", AppDriver.Login(d));
        }

        // Scanned text lands upper-cased in the field and Enter runs its Completed (which calls the server).
        static void AssertScanned(Device.Device d, string text, int from)
        {
            // An exact match, so a scan of "rc-hw-01" must show up as "RC-HW-01".
            Assert.True(d.WaitFor(() => d.Text("RECEIVE_CD") == text), "field: " + d.Text("RECEIVE_CD"));
            // Only log lines from position from onward count, so a LoadingPage from login or from
            // opening the screen does not satisfy this check.
            Assert.True(d.WaitForLine("popup: TELROTRA.POPUP.LoadingPage", from), "Completed did not run");
        }

        [Fact]
        public void HardwareScanLandsInTheFocusedFieldAndPressesEnter()
        {
            var d = Open();
            int from = d.LogCount;
            d.Scan("rc-hw-01");
            AssertScanned(d, "RC-HW-01", from);
        }

        [Fact]
        public void CameraCodeLandsInTheFieldAndTheFlashSwitches()
        {
            var d = Open("CAMERA=True");
            // The field's end icon opens ScannerPage; it is shown only with camera mode on, as the
            // icon test below checks.
            d.Tap("RECEIVE_CD.icon");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.POPUP.ScannerPage"), d.PageName);
            // The flash toggle changes both the button label and the CameraView's TorchOn.
            d.Tap("FlashlightButton");
            Assert.Equal("Flash ON", d.Text("FlashlightButton"));
            Assert.True(d.Find<BarcodeScanner.Mobile.XamarinForms.CameraView>("Camera").TorchOn);
            int from = d.LogCount;
            d.Camera("rc-cam-01");
            AssertScanned(d, "RC-CAM-01", from);
        }

        [Fact]
        public void ClosingTheScannerWithoutACodeChangesNothing()
        {
            var d = Open("CAMERA=True");
            d.Tap("RECEIVE_CD.icon");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.POPUP.ScannerPage"), d.PageName);
            int from = d.LogCount;
            // Closing without a code returns to MM0012 with the field still empty, and no
            // LoadingPage is logged after from.
            d.Tap("close");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.MM.MM0012"), d.PageName);
            d.Settle();
            Assert.Equal("", d.Text("RECEIVE_CD"));
            Assert.DoesNotContain(System.Linq.Enumerable.Skip(d.Log, from), l => l.Contains("LoadingPage"));
        }

        [Fact]
        public void GalleryImageIsDecodedOrSaysNoBarcode()
        {
            var d = Open("CAMERA=True");
            d.Tap("RECEIVE_CD.icon");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.POPUP.ScannerPage"), d.PageName);
            string data = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data");
            // File sets the image the gallery button will pick: blank.png gives the "No barcode
            // found!" alert, and after that alert is answered, barcode.png decodes to
            // LOT-GALLERY-01.
            d.File(Path.Combine(data, "blank.png"));
            d.Tap("GalleryButton");
            Assert.True(d.WaitFor(() => d.Alert == "Result / No barcode found!"), "alert: " + d.Alert);
            d.Answer(true);
            d.File(Path.Combine(data, "barcode.png"));
            int from = d.LogCount;
            d.Tap("GalleryButton");
            AssertScanned(d, "LOT-GALLERY-01", from);
        }

        [Fact]
        public void CameraChoiceShowsOrHidesTheScanFieldsIcon()
        {
            var d = Open();
            // Without the CAMERA preference the icon is hidden; turning CAMERA_ON in settings and
            // closing makes it visible without reopening the screen.
            Assert.False(d.Find<TextEdit>("RECEIVE_CD").IsEndIconVisible);
            d.Tap("menu");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.POPUP.SettingsPage"), d.PageName);
            d.Tap("CAMERA_ON");
            AppDriver.TapAfterPause(d, "close");
            Assert.True(d.WaitFor(() => d.PageName == "TELROTRA.MM.MM0012"), d.PageName);
            Assert.True(d.WaitFor(() => d.Find<TextEdit>("RECEIVE_CD").IsEndIconVisible), "icon still hidden");
        }

        // A location then a lot on the hardware scanner alone: the location's lookup moves the cursor to the
        // lot field, so the lot is received (MM0041, input type return, seed lot of stubs/sql/20-receipts.sql).
        [Fact]
        public void LocationThenLotScansLandInTheirOwnFieldsWithNoTouch()
        {
            var d = AppDriver.OpenScreen("자재관리", "유형별입고", "MM0041");
            d.Pick("INP_TYPE", "반품입고");
            d.Pick("WH_CD", "자재창고");
            // LOC_CD is not tapped: the scan lands in the location field and its look-up fills
            // LOC_NM, and Settle lets the focus move to LOTNO before the lot scan.
            d.Scan("M1-A02");
            Assert.True(d.WaitFor(() => d.Text("LOC_NM") == "자재 A-02"), d.Show());
            d.Settle();
            d.Scan("LT250110-001");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            Assert.Equal("M1-A02 LT250110-001 PN-3003", d.Text("LOC_CD") + " " + d.Text("LOTNO") + " " + d.Text("ITEMCD"));
        }
    }
}
