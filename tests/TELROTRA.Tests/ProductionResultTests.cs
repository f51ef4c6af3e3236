/*
 * Drives the PP0360 production-result screen and its plan and defect pop-ups through AppDriver and
 * a Device, asserting on grid text, cell colours, button state, logged pop-ups and alerts. Query
 * opens the screen, sets the date range and waits until the grid has rows. Open builds on Query by
 * tapping an order's row, then a button, then waiting for the pop-up page. Wait polls one
 * control's text and, on failure, reports its current text and any alert.
 */
using System;
using System.Linq;
using System.Threading;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms;
using Xunit;

namespace TELROTRA.Tests
{
    // Production results and defects (PP0360 and its pop-ups) on the seed of stubs/sql/29-production.sql: orders PO-0001..3
    // today (PO-0002 with 3 defects), PO-0004 three days ago (1 defect). Each test works on its own order.
    public class ProductionResultTests
    {
        /// <summary>
        /// Page names that AppDriver.At waits for once a pop-up button is tapped.
        /// </summary>
        const string Plan = "TELROTRA.PP.PP0360_POP_PLAN", Def = "TELROTRA.PP.PP0360_POP_DEF";

        // PP0360 queried over [today - fromDays, today].
        static Device.Device Query(int fromDays = 0, int toDays = 0)
        {
            var d = AppDriver.OpenScreen("생산관리", "생산실적", "PP0360");
            AppDriver.DateRange(d, DateTime.Today.AddDays(-fromDays), DateTime.Today.AddDays(-toDays));
            d.Tap("INQUIRY");
            // Waits only for something other than "0 rows", so a date range the seed leaves empty
            // fails here with the alert as message.
            Assert.True(d.WaitFor(() => d.Text("TABLE") != "0 rows"), d.Alert);
            d.Settle();
            return d;
        }

        // Selects the order's row and opens a pop-up with the given button.
        static Device.Device Open(string order, string button, string page)
        {
            var d = Query();
            d.Tap(order);
            // The first test shows the buttons enable only some time after a row is tapped; this
            // pause lets that happen before the button tap.
            Thread.Sleep(200);
            d.Tap(button);
            AppDriver.At(d, page);
            return d;
        }

        static void Wait(Device.Device d, string name, string text) =>
            Assert.True(d.WaitFor(() => d.Text(name) == text), name + ": " + d.Text(name) + " " + d.Alert);

        [Fact]
        public void OrdersOfADateRangeMarkDefectsAndTheButtonsWaitForARow()
        {
            var d = Query(3, 3);
            Assert.Equal("1 rows", d.Text("TABLE"));
            // A row prints its cells joined by " | ", with the date as yyyyMMdd, e.g. PO-0004
            // three days back.
            Assert.Contains("row 0: FG-1001 | 도어모듈 | 180 | 60 | 1 | " + DateTime.Today.AddDays(-3).ToString("yyyyMMdd") + " | PO-0004", d.Show());
            var grid = d.Find<DataGridView>("TABLE");
            // DEF_QTY is drawn red on a row with defects (PO-0004 has one) while PROD_QTY keeps
            // the default colour.
            Assert.True(d.WaitFor(() => grid.RaiseCustomCellStyle(0, "DEF_QTY").FontColor == Color.FromHex("#FF5458")));
            Assert.True(d.WaitFor(() => grid.RaiseCustomCellStyle(0, "PROD_QTY").FontColor == Color.Default));
            Assert.False(d.Find<SimpleButton>("PLAN_BTN").IsEnabled || d.Find<SimpleButton>("DEF_BTN").IsEnabled);
            d.Tap("PO-0004");
            Assert.True(d.WaitFor(() => d.Find<SimpleButton>("PLAN_BTN").IsEnabled && d.Find<SimpleButton>("DEF_BTN").IsEnabled));
            // Widening to [today - 3, today] takes in all four seeded orders, hence "4 rows"
            // below.
            AppDriver.DateRange(d, DateTime.Today.AddDays(-3), DateTime.Today);
            Assert.Contains("S_DATE (DateEdit): " + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), d.Show());
            Thread.Sleep(200);
            d.Tap("INQUIRY");
            Wait(d, "TABLE", "4 rows");
        }

        [Fact]
        public void AResultSavedInThePopupShowsInTheGridAndEmptyWorkersAreSentAsZero()
        {
            var d = Open("PO-0003", "PLAN_BTN", Plan);
            Assert.Equal("500", d.Text("PLAN_QTY"));
            // The emptied worker count is saved; reopening the pop-up later reads it back as 0.
            d.Type("EMP_CNT", "");
            d.Type("WORK_TIME", "8");
            d.Pick("PLAN_SEQ", "3");
            d.Type("txtQTY", "40");
            // PROD_QTY follows the typed quantity before anything is saved.
            Wait(d, "PROD_QTY", "40");
            d.Tap("SAVE");
            AppDriver.At(d, "TELROTRA.PP.PP0360");
            Assert.True(d.WaitFor(() => d.Show().Contains("| 브래킷 | 500 | 40 | 0 |")), d.Show());
            d.Tap("PO-0003");
            Thread.Sleep(200);
            d.Tap("PLAN_BTN");
            AppDriver.At(d, Plan);
            Assert.Equal("0", d.Text("EMP_CNT"));
            Assert.Equal("8", d.Text("WORK_TIME"));
            d.Pick("PLAN_SEQ", "3");
            Wait(d, "txtQTY", "40");
        }

        [Fact]
        public void ADefectRegisteredGrowsTheListAndTotalsAndBackRequeriesTheGrid()
        {
            var d = Open("PO-0001", "DEF_BTN", Def);
            Wait(d, "ALL_DEF_QTY", "0");
            d.Pick("PROC_CD", "검사");
            d.Pick("DEF_TYPE", "공정불량");
            d.Pick("DEFCD", "조립불량");
            // Log entries before this index are ignored, so only the zero-quantity save is checked
            // for pop-ups.
            int from = d.LogCount;
            d.Type("txtQTY", "0");
            d.Tap("Save");
            d.Settle();
            Assert.DoesNotContain(d.Log.Skip(from), l => l.StartsWith("popup:"));
            Thread.Sleep(200);
            d.Type("txtQTY", "2");
            d.Tap("Save");
            // The refused zero save added nothing: the total goes from 0 straight to 2.
            Wait(d, "ALL_DEF_QTY", "2");
            Wait(d, "DEF_QTY", "2");
            Wait(d, "TABLE", "1 rows");
            Assert.Contains("row 0: 조립불량 | 2 |", d.Show());
            d.Settle();
            d.Back();
            AppDriver.At(d, "TELROTRA.PP.PP0360");
            // Back returns to PP0360, whose grid then shows PO-0001 with the 2 new defects.
            Assert.True(d.WaitFor(() => d.Show().Contains("| 도어모듈 | 200 | 45 | 2 |")), d.Show());
        }

        [Fact]
        public void ADeletedDefectLeavesTheListAndItsTotals()
        {
            var d = Open("PO-0002", "DEF_BTN", Def);
            Wait(d, "ALL_DEF_QTY", "3");
            d.Pick("DEFCD", "스크래치");
            Wait(d, "DEF_QTY", "3");
            // Swiping the defect row and choosing DELETE removes all 3 seeded defects of PO-0002.
            d.Swipe("스크래치", "DELETE");
            Wait(d, "TABLE", "0 rows");
            Wait(d, "ALL_DEF_QTY", "0");
            Wait(d, "DEF_QTY", "0");
        }

        [Fact]
        public void ADefectWithoutItsCodeIsRefusedByTheServer()
        {
            var d = Open("PO-0001", "DEF_BTN", Def);
            d.Pick("PROC_CD", "부품조립");
            d.Pick("DEF_TYPE", "자재불량");
            d.Type("txtQTY", "5");
            d.Tap("Save");
            Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
            Assert.Equal("PDA_POP_RST_PROCESS_ORD / 공정, 불량유형, 불량코드를 선택하세요.", d.Alert);
            d.Answer(true);
            // After the server refuses the save and the alert is answered, the typed quantity is
            // still in place.
            Assert.Equal("5", d.Text("txtQTY"));
        }
    }
}
