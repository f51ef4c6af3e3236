/*
 * Each test opens a screen from the 자재관리 menu, fills its fields by typing or through a picker
 * popup, then checks labels, the grid rows read from Show, and alerts. A scanned lot should add
 * its quantity to the order line and count in WORKTOTAL. An alert should follow each of these: a
 * location or lot given before the order, warehouse or customer is set, an unknown order or
 * location, or a repeated lot.
 */
using System.Threading;
using Xunit;

namespace TELROTRA.Tests
{
    // MM0042 receipt against a purchase order, MM0043 issue into an order's location, MM0044 customer goods,
    // with their pickers (MM0042_1, MM0043_1, MM0043_2, MM0044_1).
    public class OrderReceiptTests
    {
        static Device.Device Open(string sub, string code) => AppDriver.OpenScreen("자재관리", sub, code);

        /// <summary>
        /// Opens the picker behind button after the 200 ms pause that busy taps need, taps row when
        /// one is given, then leaves with the back key and waits for the screen named back.
        /// </summary>
        static void Pick(Device.Device d, string button, string popup, string row, string back)
        {
            Thread.Sleep(200);
            d.Tap(button);
            AppDriver.At(d, "TELROTRA.MM." + popup);
            if (row != null) d.Tap(row);
            d.Back();
            AppDriver.At(d, "TELROTRA.MM." + back);
        }

        [Fact]
        public void ScannedLotIsReceivedOntoItsOrderLine()
        {
            var d = Open("발주입고", "MM0042");
            // Typed in lower case, the order still loads; the grid's fourth column starts at 0.
            d.Type("ORDERNO", "po2503-0001");
            Assert.True(d.WaitFor(() => d.Show().Contains("row 0: ITM-1001 | 브래킷 | 100 | 0 | 1")), d.Show());
            Assert.Equal("대성정밀", d.Text("VEND_NAME"));
            d.Type("LOTNO", "LOT25030001");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            // The lot's quantity, 50, is what the order line's fourth column then shows.
            Assert.Equal("50", d.Text("QTY"));
            Assert.Contains("row 0: ITM-1001 | 브래킷 | 100 | 50 | 1", d.Show());
        }

        [Fact]
        public void PickedOrderLoadsAndAnUnknownOrderKeepsTheGrid()
        {
            var d = Open("발주입고", "MM0042");
            Pick(d, "ORDER", "MM0042_1", "PO2503-0002", "MM0042");
            Assert.True(d.WaitFor(() => d.Show().Contains("row 0: ITM-1003 | 와셔 | 1000")), d.Show());
            d.Type("ORDERNO", "PO2503-9999");
            // An unknown order raises an alert from the detail procedure; the grid still holds
            // PO2503-0002's lines, and the field keeps the typed number and the focus.
            AppDriver.AnswerAlert(d, "PDA_MM0042_GET_ORD_DETAIL /");
            Assert.Contains("row 0: ITM-1003 | 와셔 | 1000", d.Show());
            Assert.Contains("ORDERNO (TextEdit): PO2503-9999 [focused]", d.Show());
        }

        [Fact]
        public void LotIsIssuedIntoALocationOfThePickedOrder()
        {
            var d = Open("지시출고", "MM0043");
            Pick(d, "ORDER", "MM0043_1", "MOV2503-0001", "MM0043");
            Assert.True(d.WaitFor(() => d.Show().Contains("row 0: ITM-2001 | 하우징 | 60 | 0 | 1")), d.Show());
            Assert.Equal("한빛자동차", d.Text("VEND_NAME"));
            Pick(d, "LOC", "MM0043_2", "M2-B01", "MM0043");
            Assert.Equal("M2-B01", d.Text("LOC_CD"));
            d.Type("LOTNO", "LOT25030012");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            // After the scan, the line's fourth column goes from 0 to 20.
            Assert.True(d.WaitFor(() => d.Show().Contains("row 0: ITM-2001 | 하우징 | 60 | 20 | 1")), d.Show());
        }

        [Fact]
        public void IssueNeedsAnOrderAndOneOfItsLocations()
        {
            var d = Open("지시출고", "MM0043");
            Thread.Sleep(200);
            d.Tap("LOC");
            // Without an order, both opening the location picker and scanning a lot end in MSG313,
            // and nothing is counted.
            AppDriver.AnswerAlert(d, "MSG313 /");
            d.Type("LOTNO", "LOT25030013");
            AppDriver.AnswerAlert(d, "MSG313 /");
            d.Settle();
            Assert.Equal("0", d.Text("WORKTOTAL"));
            d.Type("ORDERNO", "MOV2503-0001");
            Assert.True(d.WaitFor(() => d.Show().Contains("2 rows")), d.Show());
            d.Type("LOC_CD", "M1-A01");
            // M1-A01 is refused for this order; the field keeps it and the focus.
            AppDriver.AnswerAlert(d, "PDA_MM0043_GET_LOC_CD /");
            Assert.Contains("LOC_CD (TextEdit): M1-A01 [focused]", d.Show());
        }

        [Fact]
        public void LeavingTheOrderPickerWithoutARowKeepsTheCustomer()
        {
            var d = Open("지시출고", "MM0043");
            d.Type("ORDERNO", "MOV2503-0001");
            Assert.True(d.WaitFor(() => d.Text("VEND_NAME") == "한빛자동차"), d.Show());
            // A null row leaves the picker without choosing, so the customer and the order number
            // stay.
            Pick(d, "ORDER", "MM0043_1", null, "MM0043");
            d.Settle();
            Assert.Equal("한빛자동차", d.Text("VEND_NAME"));
            Assert.Equal("MOV2503-0001", d.Text("ORDERNO"));
        }

        [Fact]
        public void CustomerLotIsRegisteredIntoAPickedLocation()
        {
            var d = Open("사급자재입고", "MM0044");
            d.Pick("WH_CD", "자재창고");
            d.Pick("VEND_CD", "세진모터스");
            Pick(d, "LOC", "MM0044_1", "M1-A02", "MM0044");
            Assert.True(d.WaitFor(() => d.Text("LOC_NM") == "자재 A-02"), d.Show());
            d.Type("LOTNO", "LOT25030022");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            Assert.Equal("ITM-3002", d.Text("ITEM_CD"));
            Assert.Equal("100", d.Text("QTY"));
            d.Type("LOTNO", "LOT25030022");
            // Scanning the same lot again is refused by the process procedure, and the count stays
            // at 1.
            AppDriver.AnswerAlert(d, "PDA_MM0044_PROCESS /");
            Assert.Equal("1", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void CustomerGoodsNeedAWarehouseAndACustomer()
        {
            var d = Open("사급자재입고", "MM0044");
            Thread.Sleep(200);
            d.Tap("LOC");
            // The location picker needs a warehouse first; a lot scanned without a customer is
            // refused with an alert naming VEND_CD.
            AppDriver.AnswerAlert(d, "MSG226 /");
            d.Pick("WH_CD", "자재창고");
            d.Type("LOC_CD", "M1-A01");
            Assert.True(d.WaitFor(() => d.Text("LOC_NM") == "자재 A-01"), d.Show());
            d.Type("LOTNO", "LOT25030021");
            AppDriver.AnswerAlert(d, " / VEND_CD");
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }
    }
}
