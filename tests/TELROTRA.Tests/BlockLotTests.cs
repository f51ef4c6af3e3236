/*
 * Drives the materials screens through AppDriver and checks what each one shows after typing,
 * scanning, picking and tapping: a blocked lot joining the block list, lots added to and deleted
 * from a production lot, the kanban pop-up, and lot moves to a line. Each test opens its own
 * screen through Open, so no screen state is carried from one test to the next. Values are read
 * back with Text and Show, and WaitFor polls until the screen catches up, because lookups finish
 * after the input that starts them.
 */
using System.Threading;
using Xamarin.Forms;
using Xunit;

namespace TELROTRA.Tests
{
    // Blocking (MM0055), production lots (MM0060), kanban (MM0060_1) and line moves (MM0071) on the seed data of
    // stubs/sql/23-blocks-kanban.sql.
    public class BlockLotTests
    {
        /// <summary>
        /// Opens a screen under the materials menu. whDiv defaults to the materials division, and
        /// only the kanban test passes another one.
        /// </summary>
        static Device.Device Open(string sub, string code, string whDiv = "자재") => AppDriver.OpenScreen("자재관리", sub, code, whDiv);

        [Fact]
        public void BlockedLotJoinsTheBlockList()
        {
            var d = Open("품질보류", "MM0055");
            d.Pick("WH_CD", "품질보류창고");
            d.Type("LOC_CD", "q1-01");
            // The location name appears only once LOC_CD has been looked up, so the lot is typed
            // after this wait.
            Assert.True(d.WaitFor(() => d.Text("LOC_NM") == "보류 01"), d.Text("LOC_NM"));
            d.Type("LOTNO", "LTQ240501002");
            // One scan gives two rows, so the list already holds a lot before LTQ240501002 joins
            // it. Row 0 is the scanned lot.
            Assert.True(d.WaitFor(() => d.Text("TABLE") == "2 rows"), d.Show());
            Assert.Contains("row 0: LTQ240501002 | MAT-3001 | 하우징 | 80", d.Show());
        }

        [Fact]
        public void BlockNeedsAWarehouseAndALocation()
        {
            var d = Open("품질보류", "MM0055");
            // Tapping the location button before a warehouse is picked raises MSG226. With no
            // location entered, the lot typed afterwards raises MSG313 and never reaches the list.
            d.Tap("LOC_BTN");
            AppDriver.AnswerAlert(d, "MSG226 / ");
            d.Pick("WH_CD", "품질보류창고");
            d.Type("LOTNO", "LTQ240501001");
            AppDriver.AnswerAlert(d, "MSG313 / ");
            Assert.DoesNotContain("LTQ240501001 |", d.Show());
        }

        [Fact]
        public void ScannedLotsJoinTheProductionLotAndDeleteRemovesOne()
        {
            var d = Open("생산LOT등록", "MM0060");
            // Totals build up per scan. The list starts with one lot, LTP240502001 brings TOT_QTY
            // to 65, so the starting lot holds 25, and the lower-case ltp240502002 (35) brings it
            // to 100. Deleting LTP240502001 (40) leaves 2 lots and 100 - 40 = 60.
            Assert.True(d.WaitFor(() => d.Text("COUNT") == "1"), d.Show());
            d.Type("LOTNO", "LTP240502001");
            Assert.True(d.WaitFor(() => d.Text("COUNT") == "2" && d.Text("TOT_QTY") == "65"), d.Show());
            d.Type("LOTNO", "ltp240502002");
            Assert.True(d.WaitFor(() => d.Text("COUNT") == "3" && d.Text("TOT_QTY") == "100"), d.Show());
            // The newest lot is listed first, and the lower-case scan is shown upper-cased.
            Assert.Contains("row 0: LTP240502002 | 35", d.Show());
            d.Settle();
            d.Tap("LTP240502001");
            // A short pause between selecting the row and tapping DELETE, which acts on that
            // selection.
            Thread.Sleep(200);
            d.Tap("DELETE");
            Assert.True(d.WaitFor(() => d.Text("COUNT") == "2" && d.Text("TOT_QTY") == "60"), d.Show());
            Assert.DoesNotContain("LTP240502001 | 40", d.Show());
        }

        [Fact]
        public void DeleteWithoutALotAsksForIt()
        {
            var d = Open("생산LOT등록", "MM0060");
            string count = d.Text("COUNT");
            // DELETE with no lot raises MSG313 only. The count is compared with its own value
            // before the tap, so the test does not depend on how many lots the screen starts with.
            d.Tap("DELETE");
            AppDriver.AnswerAlert(d, "MSG313 / ");
            Assert.Equal(count, d.Text("COUNT"));
        }

        [Fact]
        public void KanbanShowsTheWorkersNextJobAndTheBoard()
        {
            var d = Open("생산LOT등록", "MM0060");
            d.Tap("KANBAN");
            // KANBAN opens MM0060_1 for the logged-in worker, with the next lot, its needed
            // quantity and a three-row board.
            AppDriver.At(d, "TELROTRA.MM.MM0060_1");
            Assert.Equal("관리자", d.Text("WORKER"));
            Assert.Equal("LTM240503001", d.Text("LOT_NO"));
            Assert.Equal("100", d.Text("NEED_QTY"));
            Assert.Equal("3 rows", d.Text("TABLE"));
        }

        [Fact]
        public void KanbanIsOffOutsideTheMaterialsDivision()
        {
            var d = Open("생산LOT등록", "MM0060", "금형");
            // Under another division, here 금형, the KANBAN button is disabled.
            Assert.False(d.Find<VisualElement>("KANBAN").IsEnabled);
        }

        [Fact]
        public void LotMovesToTheLineAndConfirmClosesTheMoveCount()
        {
            var d = Open("라인이동", "MM0071");
            // The order is typed lower-case and still loads, at SEQ 2 with two rows.
            d.Type("ORDERNO", "mov240503-01");
            Assert.True(d.WaitFor(() => d.Text("SEQ") == "2" && d.Text("TABLE") == "2 rows"), d.Show());
            d.Type("LOTNO", "LTM240503002");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            Assert.True(d.WaitFor(() => d.Show().Contains("row 0: MAT-4001 | 샤프트 | 300 | 100")), d.Show());
            d.Settle();
            d.Tap("CONFIRM");
            // The confirmation names the upper-cased order and its sequence, and then clears the
            // order field and the grid. Loading the same order again shows SEQ 3, one past the
            // confirmed 2.
            AppDriver.AnswerAlert(d, "MOV240503-01: 2-2 OK");
            Assert.Equal("", d.Text("ORDERNO"));
            Assert.Equal("0 rows", d.Text("TABLE"));
            d.Type("ORDERNO", "MOV240503-01");
            Assert.True(d.WaitFor(() => d.Text("SEQ") == "3"), d.Show());
        }

        [Fact]
        public void LineMoveMistakes()
        {
            var d = Open("라인이동", "MM0071");
            // The mistakes are checked in turn. CONFIRM with nothing entered raises MSG313.
            // BUTTON_OK with a lot but no order raises the SEQ alert. An order whose move the
            // server refuses raises its PDA_MM0071_PROCESS1 message, and WORKTOTAL stays 0.
            d.Tap("CONFIRM");
            AppDriver.AnswerAlert(d, "MSG313 / ");
            // CHECK_AUTO is toggled before LTM240503003 is typed, and that lot fills QTY with 50.
            d.Tap("CHECK_AUTO");
            d.Type("LOTNO", "LTM240503003");
            Assert.True(d.WaitFor(() => d.Text("QTY") == "50"), d.Show());
            d.Settle();
            d.Tap("BUTTON_OK");
            AppDriver.AnswerAlert(d, " / SEQ");
            d.Type("ORDERNO", "MOV240503-02");
            Assert.True(d.WaitFor(() => d.Text("SEQ") == "1"), d.Show());
            Thread.Sleep(200);
            d.Tap("BUTTON_OK");
            AppDriver.AnswerAlert(d, "PDA_MM0071_PROCESS1 / ");
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }
    }
}
