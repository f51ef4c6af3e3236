/*
 * Checks the read-only inquiry screens: receipts over a date range, lot history, and stock by
 * warehouse, location, lot and item. Each test picks its filters, runs the query and compares the
 * grid's row count and row text. Rows polls until TABLE reports the expected count.
 */
using System;
using Xunit;

namespace TELROTRA.Tests
{
    // The inquiry screens (MM5020-MM5079) on the seed of stubs/sql/26-inquiries.sql: receipts, lot stock and lot history.
    public class InquiryTests
    {
        static Device.Device Open(string sub, string code) => AppDriver.OpenScreen("자재관리", sub, code);

        /// <summary>
        /// The failure message carries the current row count and any alert, which tells a query
        /// that ran from one that was refused.
        /// </summary>
        static void Rows(Device.Device d, int n) =>
            Assert.True(d.WaitFor(() => d.Text("TABLE") == n + " rows"), "TABLE: " + d.Text("TABLE") + " " + d.Alert);

        [Fact]
        public void ReceiptsByDateShowOkAndNgQuantitiesAndAnEmptyRangeClearsTheGrid()
        {
            var d = Open("입고현황", "MM5020");
            AppDriver.DateRange(d, DateTime.Today.AddDays(-5), DateTime.Today);
            d.Tap("BUTTON_OK");
            Rows(d, 2);
            string shown = d.Show();
            // In each row the fourth and fifth cells add up to the third: 350 = 350 + 0 and 50 =
            // 40 + 10.
            Assert.Contains("row 0: 한빛산업 | 볼트 M8 | 350 | 350 | 0 | RCV-0002", shown);
            Assert.Contains("row 1: 한빛산업 | 브라켓 | 50 | 40 | 10 | RCV-0003", shown);
            // LogCount is taken before the empty-range query, so WaitForLine looks only at log
            // lines written after it. Among those the NG sound must appear, and the grid must then
            // be empty.
            int from = d.LogCount;
            AppDriver.DateRange(d, DateTime.Today.AddYears(-1), DateTime.Today.AddYears(-1).AddDays(7));
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            Assert.True(d.WaitForLine("sound: ng", from));
            Rows(d, 0);
        }

        [Fact]
        public void LotHistoryShowsOneRowPerTransactionAndAnEmptyLotAsksForIt()
        {
            var d = Open("LOT이력", "MM5041");
            // The scanned lower-case lot is shown upper-cased. Each of its two transactions, the
            // 입고 at M1-A02 and the 이동 at M1-A01, is one row.
            d.Scan("lt2400010001");
            Rows(d, 2);
            string shown = d.Show();
            Assert.Contains("LOTNO (TextEdit): LT2400010001", shown);
            Assert.Contains("| M1-A02 | MAT-1001 | 볼트 M8 | 500 | 대한정밀 | USER01 | 입고 | MM0041 | 자재창고", shown);
            Assert.Contains("| M1-A01 | MAT-1001 | 볼트 M8 | 500 | 대한정밀 | ADMIN | 이동 | MM0050 | 자재창고", shown);
            // Clearing the lot raises MSG313 but leaves the previous two rows in place.
            d.Type("LOTNO", "");
            AppDriver.AnswerAlert(d, "MSG313 / ");
            Rows(d, 2);
        }

        [Fact]
        public void WarehouseStockListsItemsPerLocationOnceAWarehouseIsPicked()
        {
            var d = Open("창고재고", "MM5070");
            // A query before any warehouse is picked raises MSG226.
            d.Tap("BUTTON_OK");
            AppDriver.AnswerAlert(d, "MSG226 / ");
            d.Pick("WH_CD", "자재창고");
            AppDriver.TapAfterPause(d, "BUTTON_OK");
            Rows(d, 4);
            // This 650 for MAT-1001 at M1-A01 matches the location stock test, where the same
            // total spans 2 labels.
            Assert.Contains("row 0: MAT-1001 | 650 | M1-A01 | 볼트 M8", d.Show());
        }

        [Fact]
        public void LotSearchListsTheLotsOfALocationAndALotNarrowsIt()
        {
            var d = Open("LOT재고", "MM5071");
            d.Pick("WH_CD", "자재창고");
            d.Type("LOC_CD", "M1-A01");
            d.Settle();
            d.Tap("BUTTON_OK");
            Rows(d, 3);
            // Typing a lot after the location query narrows its three lots down to that one,
            // without another BUTTON_OK.
            d.Type("LOTNO", "LT2400010003");
            Rows(d, 1);
            Assert.Contains("row 0: LT2400010003 | 자재 A-01 | 990 | MAT-1002 | 너트 M8", d.Show());
        }

        [Fact]
        public void LotSearchRejectsALocationNotInTheWarehouse()
        {
            var d = Open("LOT재고", "MM5071");
            d.Pick("WH_CD", "부자재창고");
            // M1-A01 is scanned under 부자재창고, and the location lookup answers with an alert. The
            // code stays in LOC_CD with the focus, and no rows load.
            d.Scan("M1-A01");
            AppDriver.AnswerAlert(d, "PDA_MM5071_GET_LOC_CD / ");
            Assert.Contains("LOC_CD (TextEdit): M1-A01 [focused]", d.Show());
            Rows(d, 0);
        }

        [Fact]
        public void LocationStockSumsItemsWithTheirLabelCounts()
        {
            var d = Open("위치재고", "MM5072");
            d.Tap("BUTTON_OK");
            AppDriver.AnswerAlert(d, "MSG226 / ");
            d.Pick("WH_CD", "자재창고");
            d.Scan("M1-A01");
            d.Settle();
            d.Tap("BUTTON_OK");
            Rows(d, 2);
            string shown = d.Show();
            // The fourth cell counts labels. MAT-1001's 650 sits on 2 labels, and MAT-1002's 990
            // sits on 1, the single lot LT2400010003 that the lot search finds.
            Assert.Contains("row 0: MAT-1001 | 자재 A-01 | 650 | 2 | 볼트 M8", shown);
            Assert.Contains("row 1: MAT-1002 | 자재 A-01 | 990 | 1 | 너트 M8", shown);
        }

        [Fact]
        public void ItemStockOfALotListsEveryLocationHoldingItsItem()
        {
            var d = Open("품목위치조회", "MM5079");
            // A query with no lot raises MSG313. The scanned lot then lists every location that
            // holds its item, across warehouses.
            d.Tap("BUTTON_OK");
            AppDriver.AnswerAlert(d, "MSG313 / ");
            d.Scan("LT2400010002");
            Rows(d, 3);
            string shown = d.Show();
            Assert.Contains("row 0: MAT-1001 | 자재 A-01 | 자재창고 | 650 | 2 |", shown);
            Assert.Contains("row 2: MAT-1001 | 부자재 B-01 | 부자재창고 | 200 | 1 |", shown);
        }
    }
}
