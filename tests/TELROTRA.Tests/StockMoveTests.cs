/*
 * Drives the material input, move, return and relabel screens, checking field texts and the table
 * dump after server look-ups. Open reaches screens under the 자재관리 menu, and ExpectBox compares
 * only the alert title before " /", so the required-field tests do not depend on the message text.
 * Most checks poll with WaitFor because each scan or typed code starts a look-up whose result
 * comes later. Picker pages (MM0045_1, MM0050_1) and the return page MM0050_2 are opened by a tap
 * and left with Back, after which At checks that the device is on the parent screen again.
 */
using Xunit;

namespace TELROTRA.Tests
{
    // Work-order input (MM0045), lot moves (MM0050), material returns (MM0050_2) and relabelling (MM0051),
    // each on its own seed lot of stubs/sql/22-input-moves.sql.
    public class StockMoveTests
    {
        static Device.Device Open(string sub, string code) => AppDriver.OpenScreen("자재관리", sub, code);

        static void ExpectBox(Device.Device d, string title)
        {
            // Adding " /" to the title keeps a title that is only the start of another from
            // matching: "MSG22" would not match an alert titled "MSG226".
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.StartsWith(title + " /")), "alert: " + d.Alert);
            d.Answer(true);
        }

        [Fact]
        public void InputsAScannedLotToTheOrderPickedFromTheWaitList()
        {
            var d = Open("생산투입", "MM0045");
            d.Pick("WH_CD", "자재창고");
            // The location is typed in lower case and still resolves, filling LOC_NM.
            d.Type("LOC_CD", "m1-a01");
            Assert.True(d.WaitFor(() => d.Text("LOC_NM") == "자재 A-01"));
            AppDriver.TapAfterPause(d, "WaitSearch");
            AppDriver.At(d, "TELROTRA.MM.MM0045_1");
            // Tapping the order in the wait list shows its line with lot L25031000101 of 100;
            // after Back, ORDERNO is filled and the parent table shows 300 of the item.
            d.Tap("MOD2503100001");
            Assert.True(d.WaitFor(() => d.Show().Contains("ITM-1001 | 100 | L25031000101")));
            d.Back();
            AppDriver.At(d, "TELROTRA.MM.MM0045");
            Assert.Equal("MOD2503100001", d.Text("ORDERNO"));
            Assert.Contains("ITM-1001 | 볼트 M8 | 300", d.Show());
            d.Tap("LOTNO");
            d.Scan("L25031000101");
            // Auto is on: the lot's quantity is shown, it is input and the order's items reload (300 - 100 left).
            Assert.True(d.WaitFor(() => d.Show().Contains("ITM-1001 | 볼트 M8 | 200")), d.Show());
            Assert.Equal("100", d.Text("QTY"));
        }

        [Fact]
        public void WaitListWithoutWarehouseAsksForOne()
        {
            var d = Open("생산투입", "MM0045");
            d.Tap("WaitSearch");
            ExpectBox(d, "MSG226");
            Assert.Equal("TELROTRA.MM.MM0045", d.PageName);
        }

        [Fact]
        public void MovesALotAndShowsItsNewPlace()
        {
            var d = Open("위치이동", "MM0050");
            // The move is booked only by the BUTTON_OK tap further down; the lot scan just reads
            // where the lot is.
            d.Tap("CHECK_AUTO");
            AppDriver.TapAfterPause(d, "LOTNO");
            d.Scan("L25031000201");
            // The scan fills the lot's current location M1-A02 and warehouse code M100.
            Assert.True(d.WaitFor(() => d.Text("LOC_CD") == "M1-A02"));
            Assert.Equal("M100", d.Text("WH_CD"));
            d.Pick("M_WH_CD", "부자재창고");
            AppDriver.TapAfterPause(d, "LOC_BTN");
            AppDriver.At(d, "TELROTRA.MM.MM0050_1");
            d.Tap("M2-B01");
            d.Back();
            AppDriver.At(d, "TELROTRA.MM.MM0050");
            Assert.Equal("M2-B01", d.Text("M_LOC_CD"));
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"));
            // After the move the lot is read again: location M2-B01 in warehouse code M200, the
            // code that goes with 부자재창고.
            Assert.True(d.WaitFor(() => d.Text("LOC_CD") == "M2-B01"));
            Assert.Equal("M200", d.Text("WH_CD"));
        }

        [Fact]
        public void MoveWithNothingFilledAsksForTheFields()
        {
            var d = Open("위치이동", "MM0050");
            d.Tap("CHECK_AUTO");
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            ExpectBox(d, "MSG313");
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void ReturnsTheTypedQuantityOfALineLot()
        {
            var d = Open("위치이동", "MM0050");
            d.Tap("RETURN_MATERIAL");
            AppDriver.At(d, "TELROTRA.MM.MM0050_2");
            d.Tap("LOTNO");
            d.Scan("L25031000401");
            // The lot holds 80, and 30 of it is returned below.
            Assert.True(d.WaitFor(() => d.Text("QTY") == "80"));
            d.Pick("WH_CD", "1라인");
            // Settle lets the line warehouse pick finish before LOC is picked.
            d.Settle();
            d.Pick("LOC", "1라인 01");
            d.Pick("M_WH_CD", "자재창고");
            d.Type("M_LOC_CD", "m1-a02");
            d.Type("R_QTY", "30");
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            // The lot is re-read: what was returned is what it holds now.
            Assert.True(d.WaitFor(() => d.Text("QTY") == "30"), d.Show());
            Assert.Null(d.Alert);
        }

        [Fact]
        public void ReturnWithoutLineWarehouseAsksForOne()
        {
            var d = Open("위치이동", "MM0050");
            d.Tap("RETURN_MATERIAL");
            AppDriver.At(d, "TELROTRA.MM.MM0050_2");
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            // With nothing filled, the return's first check asks for the line warehouse.
            ExpectBox(d, "MSG226");
        }

        [Fact]
        public void RelabelsTheBeforeLotUnderTheNewLabel()
        {
            var d = Open("LOT재발행", "MM0051");
            d.Tap("CHECK_AUTO");
            d.Pick("WH_CD", "자재창고");
            d.Type("B_LOTNO", "L25031000501");
            // The before lot holds 40, and the new label reads 30 of them.
            Assert.True(d.WaitFor(() => d.Text("QTY") == "40"));
            d.Type("A_LOTNO", "N25031000901");
            // The after-lot look-up reads the new label (30 of the 40).
            Assert.True(d.WaitFor(() => d.Text("QTY") == "30"));
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"));
            d.Type("B_LOTNO", "L25031000501");
            // Reading the before lot again after the save gives 40 − 30 = 10.
            Assert.True(d.WaitFor(() => d.Text("QTY") == "10"));
        }

        [Fact]
        public void RelabelWithoutWarehouseAsksForOne()
        {
            var d = Open("LOT재발행", "MM0051");
            d.Tap("CHECK_AUTO");
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            // Without a warehouse the save is refused with MSG226 and nothing is counted.
            ExpectBox(d, "MSG226");
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }
    }
}
