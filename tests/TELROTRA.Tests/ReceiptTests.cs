/*
 * Exercises the material receipt and put-away screens on the device, checking WORKTOTAL, field
 * texts and the table dump from Show after each step. All tests share one static Device, which
 * each test sets by opening its screen; Do and AlertIs read it, so they only work after that
 * assignment. This works because xUnit runs the tests of one class one at a time. Every action
 * goes through Do so the next assertion sees a settled app, and AlertIs waits for an exact alert
 * text and accepts it so the test can go on from the same screen.
 */
using System;
using Xunit;

namespace TELROTRA.Tests
{
    // Receipts and put-away (MM0012, MM0012_1, MM0040 with MM0040_1/_2, MM0041 with MM0041_1), run through the
    // device on the seed rows of stubs/sql/20-receipts.sql.
    public class ReceiptTests
    {
        /// <summary>
        /// Set at the start of each test; it is static so the helpers can reach it without taking a
        /// parameter.
        /// </summary>
        static Device.Device d;

        // Runs one user action and waits until the app is quiet (also keeps taps apart).
        static void Do(Action act) { act(); d.Settle(); }

        /// <summary>
        /// Compares the whole alert, title and message, and on timeout shows the actual alert; the
        /// answer goes through Do so the dialog is gone before the next step.
        /// </summary>
        static void AlertIs(string text)
        {
            Assert.True(d.WaitFor(() => d.Alert == text), "alert: " + d.Alert);
            Do(() => d.Answer(true));
        }

        [Fact]
        public void ConfirmReceipt_ScanWithAutoConfirmsAfterAWarehouseIsChosen()
        {
            d = AppDriver.OpenScreen("자재관리", "자재입고확정", "MM0012");
            // Auto confirm is on when the screen opens: a scan with no warehouse is refused with
            // MSG226 and counts nothing, and after a warehouse is picked the same scan confirms at
            // once.
            Do(() => d.Scan("rc25010001"));
            AlertIs("MSG226 / 창고를 선택하세요.");
            Assert.Equal("0", d.Text("WORKTOTAL"));
            Do(() => d.Pick("WH_CD", "자재창고"));
            Do(() => d.Scan("rc25010001"));
            Assert.Equal("1", d.Text("WORKTOTAL"));
            // The second quantity in a row is the confirmed one: it reads 400 here, and in the
            // next test it goes from 0 to 200 when the receipt is confirmed.
            Assert.Contains("row 1: BT-2002 | 볼트 M8 | 400 | 400 | DH250106-02", d.Show());
        }

        [Fact]
        public void ConfirmReceipt_SaveWithAutoOffConfirmsOnce()
        {
            d = AppDriver.OpenScreen("자재관리", "자재입고확정", "MM0012");
            Do(() => d.Pick("WH_CD", "부자재창고"));
            // With CHECK_AUTO tapped, typing the receipt code only loads it, and the confirm waits
            // for BUTTON_OK.
            Do(() => d.Tap("CHECK_AUTO"));
            Do(() => d.Type("RECEIVE_CD", "RC25010005"));
            Assert.Contains("row 0: BT-2002 | 볼트 M8 | 200 | 0", d.Show());
            Do(() => d.Tap("BUTTON_OK"));
            Assert.Equal("1", d.Text("WORKTOTAL"));
            Assert.Contains("row 0: BT-2002 | 볼트 M8 | 200 | 200", d.Show());
            // Tapping OK a second time on the same receipt is refused by the server, and WORKTOTAL
            // stays at 1.
            Do(() => d.Tap("BUTTON_OK"));
            AlertIs("PDA_MM0012_PROCESS / 이미 확정된 입고입니다.");
            Assert.Equal("1", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void PackedLots_DeleteTheTappedLotRefreshesTheTotals()
        {
            d = AppDriver.OpenScreen("자재관리", "자재입고확정", "MM0012");
            Do(() => d.Tap("CHECK_AUTO"));
            Do(() => d.Type("RECEIVE_CD", "RC25010002"));
            // PACK opens the packed-lot page MM0012_1 for the loaded receipt, where TOT_QTY shows
            // two totals.
            Do(() => d.Tap("PACK"));
            AppDriver.At(d, "TELROTRA.MM.MM0012_1");
            Assert.Equal("30 / 30", d.Text("TOT_QTY"));
            // DELETE with no lot tapped gives MSG313; tapping a lot row selects the lot to delete.
            Do(() => d.Tap("DELETE"));
            AlertIs("MSG313 / 필수 입력 항목이 비어 있습니다.");
            Do(() => d.Tap("LT250107-002"));
            Do(() => d.Tap("DELETE"));
            // Deleting LT250107-002 lowers the second total from 30 to 20, so that lot held 10;
            // LT250107-003 now sits in row 1.
            Assert.Equal("30 / 20", d.Text("TOT_QTY"));
            string shown = d.Show();
            Assert.Contains("row 1: LT250107-003", shown);
            Assert.DoesNotContain("LT250107-002 |", shown);
        }

        [Fact]
        public void PutAway_PickedReceiptAndLocationThenLotScanCountsAndReloads()
        {
            d = AppDriver.OpenScreen("자재관리", "입고적치", "MM0040");
            // The required-field checks come before any pick: SEARCH without a vendor names
            // VEND_CD in an untitled alert, and LOC without a warehouse gives MSG226.
            Do(() => d.Tap("SEARCH"));
            AlertIs(" / VEND_CD");
            Do(() => d.Tap("LOC"));
            AlertIs("MSG226 / 창고를 선택하세요.");
            Do(() => d.Pick("WH_CD", "자재창고"));
            Do(() => d.Pick("VEND_CD", "대한부품"));
            Do(() => d.Tap("SEARCH"));
            AppDriver.At(d, "TELROTRA.MM.MM0040_1");
            // Tapping the receipt in MM0040_1 and going back fills REC_CD on MM0040.
            Do(() => d.Tap("RC25010003"));
            Do(() => d.Back());
            AppDriver.At(d, "TELROTRA.MM.MM0040");
            Assert.Equal("RC25010003", d.Text("REC_CD"));
            Do(() => d.Tap("LOTNO"));
            // A lot scan with a receipt but no location is refused with MSG313.
            Do(() => d.Scan("LT250103-001"));
            AlertIs("MSG313 / 필수 입력 항목이 비어 있습니다.");
            Do(() => d.Tap("LOC"));
            AppDriver.At(d, "TELROTRA.MM.MM0040_2");
            Do(() => d.Tap("M1-A02"));
            Do(() => d.Back());
            AppDriver.At(d, "TELROTRA.MM.MM0040");
            Assert.Equal("자재 A-02", d.Text("LOC_NM"));
            // The location is now picked through MM0040_2, so the same lot scan counts.
            Do(() => d.Tap("LOTNO"));
            Do(() => d.Scan("LT250103-001"));
            Assert.Equal("1", d.Text("WORKTOTAL"));
            Assert.Contains("row 0: BR-1001 | 브래킷 A | 100 | 50", d.Show());
        }

        [Fact]
        public void ReceiveByInputType_NeedsATypeThenBooksTheLotOnce()
        {
            d = AppDriver.OpenScreen("자재관리", "유형별입고", "MM0041");
            Do(() => d.Pick("WH_CD", "자재창고"));
            Do(() => d.Tap("LOC"));
            AppDriver.At(d, "TELROTRA.MM.MM0041_1");
            Do(() => d.Tap("M1-B01"));
            Do(() => d.Back());
            AppDriver.At(d, "TELROTRA.MM.MM0041");
            Assert.Equal("자재 B-01", d.Text("LOC_NM"));
            Do(() => d.Tap("LOTNO"));
            Do(() => d.Scan("LT250110-002"));
            // Without an input type the scan is refused (the alert names INP_TYPE), but the lot's
            // item fields are already filled; after a type is picked the rescan books the lot, and
            // a third scan is refused as already received.
            AlertIs(" / INP_TYPE");
            Assert.Equal("HS-4004 호스 어셈블리 TK2 20", d.Text("ITEMCD") + " " + d.Text("ITEMNM") + " " + d.Text("CAR_TYPE") + " " + d.Text("UNIT_QTY"));
            Do(() => d.Pick("INP_TYPE", "반품입고"));
            Do(() => d.Scan("LT250110-002"));
            Assert.Equal("1", d.Text("WORKTOTAL"));
            Do(() => d.Scan("LT250110-002"));
            AlertIs("PDA_MM0041_PROCESS / 이미 입고된 LOT입니다.");
            Assert.Equal("1", d.Text("WORKTOTAL"));
        }
    }
}
