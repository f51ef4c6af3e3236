/*
 * Drives the production screens through a Device opened on the production menu and asserts what
 * each screen shows after picks, scans, typed values and saves. Most tests first save an empty or
 * half-filled form to check the required-field alerts, then fill it in and read WORKTOTAL to see
 * whether a save was booked. Shows polls a field until it holds the expected text, so a check made
 * after a scan waits for the server look-up to finish. The tests share no state: each opens its
 * own screen and works on its own seed lot or location.
 */
using System.Threading;
using Xunit;

namespace TELROTRA.Tests
{
    // Production stock on the line side (PP0050, PP0051, PP0071, PP0080) on the seed of stubs/sql/28-line-stock.sql.
    public class ProductionStockTests
    {
        /// <summary>
        /// Opens a screen under the production top menu by its sub-menu label and screen code; each
        /// test calls it once to get the Device it drives.
        /// </summary>
        static Device.Device Open(string sub, string code) => AppDriver.OpenScreen("생산관리", sub, code);

        /// <summary>
        /// Waits for an exact match; on timeout the message carries the field's actual text and any
        /// open alert, so a refused save shows its reason.
        /// </summary>
        static void Shows(Device.Device d, string name, string text) =>
            Assert.True(d.WaitFor(() => d.Text(name) == text), name + ": " + d.Text(name) + " " + d.Alert);

        /// <summary>
        /// Sleeps 200 ms before tapping BUTTON_OK so the tap does not come straight after the
        /// previous action.
        /// </summary>
        static void Save(Device.Device d)
        {
            Thread.Sleep(200);
            d.Tap("BUTTON_OK");
        }

        [Fact]
        public void ReturnToStockMovesWhatIsLeftOfTheLotAndCountsIt()
        {
            var d = Open("라인반납", "PP0050");
            // Saving with nothing filled must give MSG313 with an empty message; once the material
            // location is filled, the next save gives MSG226, so the alerts come in that order.
            Save(d);
            AppDriver.AnswerAlert(d, "MSG313 / ");
            d.Pick("M_WH_CD", "자재창고");
            d.Scan("M1-A02");
            Shows(d, "M_LOC_NM", "자재 A-02");
            Save(d);
            AppDriver.AnswerAlert(d, "MSG226 / ");
            d.Pick("WH_CD", "1라인");
            d.Pick("LOC_CD", "1라인 01");
            d.Tap("LOTNO");
            // The lower-case scan still finds the lot, and R_QTY is filled with 96; typing 90
            // returns only part of that.
            d.Scan("pl2501100001");
            Shows(d, "R_QTY", "96");
            Assert.Equal("도어 힌지", d.Text("ITEMNM"));
            Assert.Equal("12", d.Text("UNITY_QTY"));
            d.Type("R_QTY", "90");
            Save(d);
            // One return is counted, and R_QTY reads 90 after the save.
            Shows(d, "WORKTOTAL", "1");
            Shows(d, "R_QTY", "90");
        }

        [Fact]
        public void ReturnOfALotNotAtTheChosenLineLocationIsRefused()
        {
            var d = Open("라인반납", "PP0050");
            d.Pick("M_WH_CD", "자재창고");
            d.Scan("M1-A02");
            Shows(d, "M_LOC_NM", "자재 A-02");
            d.Pick("WH_CD", "1라인");
            d.Pick("LOC_CD", "1라인 01");
            d.Tap("LOTNO");
            // The lot is found, since its item name is shown, but it is not at 1라인 01, so the
            // server procedure named in the alert refuses the save and nothing is counted.
            d.Scan("PL2501100003");
            Shows(d, "ITEMNM", "브라켓 ASSY");
            Save(d);
            AppDriver.AnswerAlert(d, "PDA_PP0050_PROCESS_RETURN_STOCK / 선택한 라인 위치에 없는 LOT");
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void BookALotIntoALocationOnceAndTheWarehouseFollowsTheLocation()
        {
            var d = Open("위치입고", "PP0051");
            // Tapping CHECK_AUTO turns auto off ("Auto [ ]"), so the scanned lot is booked only by
            // the later save.
            d.Tap("CHECK_AUTO");
            Assert.Equal("Auto [ ]", d.Text("CHECK_AUTO"));
            Save(d);
            AppDriver.AnswerAlert(d, "MSG313 / ");
            d.Tap("LOC_CD");
            d.Scan("m1-a01");
            Shows(d, "LOC_NM", "자재 A-01");
            // No warehouse is picked: the location scan fills WH_CD from that location.
            Assert.Equal("자재창고", d.Text("WH_CD"));
            d.Tap("LOTNO");
            d.Scan("PL2501100101");
            Shows(d, "QTY", "60");
            Save(d);
            Shows(d, "WORKTOTAL", "1");
            // Saving the same lot to the same location again is refused and WORKTOTAL stays at 1.
            Save(d);
            AppDriver.AnswerAlert(d, "PDA_PP0051_PROCESS_SAL / 이미 이 위치에 있는 LOT");
            Assert.Equal("1", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void IssueBoxesToALineAndTheCancelTakesThemBack()
        {
            var d = Open("라인불출", "PP0071");
            Assert.Equal("처리", d.Text("PROC_DIV"));
            d.Scan("l1-s01");
            Shows(d, "ITEMNM", "도어 힌지");
            Assert.Equal("P-1001", d.Text("ITEMCD"));
            // Scanning the line location fills the item and a box quantity of 4 from it.
            Assert.Equal("4", d.Text("BOX_QTY"));
            d.Pick("LINE_WH", "1라인");
            Save(d);
            AppDriver.AnswerAlert(d, "MSG313 / ");
            d.Pick("LINE_CD", "1라인 01");
            Save(d);
            Shows(d, "WORKTOTAL", "1");
            // In 취소 mode the save takes the issue back, so WORKTOTAL drops to 0; a second cancel
            // finds no boxes left on the line and is refused.
            d.Pick("PROC_DIV", "취소");
            Save(d);
            Shows(d, "WORKTOTAL", "0");
            Save(d);
            AppDriver.AnswerAlert(d, "PDA_PP0071_PROCESS / 라인에 불출된 박스가 부족합니다.");
        }

        [Fact]
        public void RegisterLineStockAsUnitQuantityTimesBoxes()
        {
            var d = Open("위치재고등록", "PP0080");
            Save(d);
            AppDriver.AnswerAlert(d, "MSG313 / ");
            // STOCK is UNIT_QTY times BOX_QTY: 100 × 5 = 500.
            d.Scan("L1-S02");
            Shows(d, "UNIT_QTY", "100");
            Assert.Equal("P-3001", d.Text("ITEMCD"));
            d.Type("BOX_QTY", "5");
            Shows(d, "STOCK", "500");
            // The log position is taken before the save so that WaitForLine only matches a "sound:
            // ok" written by this save.
            int from = d.LogCount;
            Save(d);
            Assert.True(d.WaitForLine("sound: ok", from));
            Assert.Null(d.Alert);
        }

        [Fact]
        public void ALocationWithoutItemsLeavesNothingToRegister()
        {
            var d = Open("위치재고등록", "PP0080");
            d.Scan("M1-A01");
            // M1-A01 has no registered items, so the look-up alert appears and ITEMCD stays empty
            // (null counts as empty); the save after it fails the required-field check.
            AppDriver.AnswerAlert(d, "PDA_PP0080_GET_ITEM_LIST / 이 위치에 등록된 품목이 없습니다.");
            Assert.Equal("", d.Text("ITEMCD") ?? "");
            Save(d);
            AppDriver.AnswerAlert(d, "MSG313 / ");
        }
    }
}
