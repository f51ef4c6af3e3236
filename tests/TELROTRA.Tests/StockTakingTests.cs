/*
 * Drives the stock-taking, location stock check and location lot check screens of the material
 * menu, where each scan of a location or a lot changes the counts shown on the page.
 * StartStockTake opens MM0080 for 자재창고, waits until CHK_SEQ shows round 2 and taps START to reach
 * the counting page MM0080_1. The first test repeats those steps inline so that it can check the
 * no-warehouse alert first. Box waits for an exact alert, accepts it and settles; WaitText dumps
 * the whole screen on timeout. Pause puts a 200 ms gap before some taps that come right after a
 * save or typed input.
 */
using System.Threading;
using Xunit;

namespace TELROTRA.Tests
{
    // Stock-taking (MM0080, MM0080_1, MM0080_3), location stock check (MM0084, MM0084_1) and location lot check (MM0090),
    // each test on its own warehouse locations of stubs/sql/25-stocktaking.sql.
    public class StockTakingTests
    {
        static void Pause() => Thread.Sleep(200);

        static void Box(Device.Device d, string alert)
        {
            // Matches title and message exactly; Settle afterwards lets the next step see the
            // dialog gone.
            Assert.True(d.WaitFor(() => d.Alert == alert), "expected " + alert + ", shown: " + d.Alert);
            d.Answer(true);
            d.Settle();
        }

        /// <summary>
        /// The failure message holds the actual text, the expected text and the full Show dump.
        /// </summary>
        static void WaitText(Device.Device d, string name, string text) =>
            Assert.True(d.WaitFor(() => d.Text(name) == text), name + " = " + d.Text(name) + ", expected " + text + "\n" + d.Show());

        // MM0080 with today's last round of the material warehouse: the counting page MM0080_1.
        static Device.Device StartStockTake()
        {
            var d = AppDriver.OpenScreen("자재관리", "재고실사", "MM0080");
            d.Pick("WH_CD", "자재창고");
            // START is tapped only after the warehouse pick has loaded CHK_SEQ 2.
            WaitText(d, "CHK_SEQ", "2");
            Pause();
            d.Tap("START");
            AppDriver.At(d, "TELROTRA.MM.MM0080_1");
            return d;
        }

        [Fact]
        public void StockTakeCountsScannedLotsAndSavesACorrectedQuantity()
        {
            var d = AppDriver.OpenScreen("자재관리", "재고실사", "MM0080");
            // START with no warehouse gives MSG226 and stays on MM0080.
            d.Tap("START");
            Box(d, "MSG226 / 창고를 선택하세요.");
            d.Pick("WH_CD", "자재창고");
            WaitText(d, "CHK_SEQ", "2");
            Pause();
            d.Tap("START");
            AppDriver.At(d, "TELROTRA.MM.MM0080_1");
            d.Scan("M1-A01");
            d.Settle();
            d.Tap("LOTNO");
            d.Scan("LOT-M1A01-003");
            WaitText(d, "COUNT", "1");
            d.Scan("PLT-M1-0001");                       // a pallet: its lots are counted, the location reloads
            // After the pallet, the location totals 250 over 3 rows; correcting LOT-M1A01-003 from
            // 50 to 45 then gives 250 − 5 = 245.
            WaitText(d, "TOT_QTY", "250");
            Assert.Equal("3 rows", d.Text("TABLE"));
            d.Tap("LOT-M1A01-003");
            WaitText(d, "QTY", "50");
            d.Type("QTY", "45");
            d.Tap("Save");
            WaitText(d, "TOT_QTY", "245");
            Assert.Contains("LOT-M1A01-003 | 45", d.Show());
            Pause();
            // A quantity that is not a number is refused with MSG006.
            d.Type("QTY", "abc");
            d.Tap("Save");
            Box(d, "MSG006 / 수량이 올바르지 않습니다.");
        }

        [Fact]
        public void AnUnknownLotIsNotCounted()
        {
            var d = StartStockTake();
            d.Scan("M1-A03");
            d.Settle();
            d.Tap("LOTNO");
            d.Scan("LOT-UNKNOWN-01");
            // The unknown lot is refused and the table stays at 0 rows.
            Box(d, "PDA_MM0080_PROCESS_LOTNO / 등록되지 않은 LOT입니다.");
            Assert.Equal("0 rows", d.Text("TABLE"));
        }

        [Fact]
        public void AnEmptyLabelGetsAnItemAndIsCounted()
        {
            var d = StartStockTake();
            d.Type("LOC_CD", "M1-A02");
            d.Settle();
            // CREATE BCD opens MM0080_3; SUBMIT with nothing filled gives the "Select PARTNO"
            // error.
            d.Tap("CREATE BCD");
            AppDriver.At(d, "TELROTRA.MM.MM0080_3");
            d.Tap("SUBMIT");
            Box(d, "Select PARTNO / Error");
            d.Scan("EMPTY-000002");
            // The empty label reads a quantity of 0; typing c300 and tapping ITEM CLICK lists one
            // item, which is tapped before the quantity 12 is typed.
            WaitText(d, "QTY", "0");
            d.Type("ITEMCD", "c300");
            d.Tap("ITEM CLICK");
            WaitText(d, "TABLE", "1 rows");
            d.Tap("ITEM-C300");
            d.Type("QTY", "12");
            Pause();
            // The log position is taken before SUBMIT so only this submit's LoadingPage close
            // counts.
            int from = d.LogCount;
            d.Tap("SUBMIT");
            Assert.True(d.WaitForLine("popup closed: TELROTRA.POPUP.LoadingPage", from));
            d.Settle();
            // The page closes itself only when the call outlasts RunIsBusyTaskAsync's 200 ms; else the user goes back.
            if (d.PageName == "TELROTRA.MM.MM0080_3") d.Back();
            AppDriver.At(d, "TELROTRA.MM.MM0080_1");
            WaitText(d, "COUNT", "1");
            // Back on MM0080_1 the label is counted under its new item with quantity 12.
            Assert.Contains("ITEM-C300 | EMPTY-000002 | 12", d.Show());
        }

        [Fact]
        public void LocationCheckCorrectsAQuantityAndConfirmsTheLocation()
        {
            var d = AppDriver.OpenScreen("자재관리", "위치재고점검", "MM0084");
            d.Tap("START");
            Box(d, "MSG226 / 창고를 선택하세요.");
            d.Pick("WH_CD", "부자재창고");
            d.Tap("START");
            AppDriver.At(d, "TELROTRA.MM.MM0084_1");
            d.Scan("M2-B01");
            // Scanning M2-B01 lists its 2 lots, and a lot booked at M2-B02 scanned here makes 3.
            WaitText(d, "COUNT", "2");
            d.Tap("LOTNO");
            d.Scan("LOT-M2B02-001");                     // booked at another location: now checked here
            WaitText(d, "COUNT", "3");
            d.Tap("LOT-M2B01-002");
            WaitText(d, "QTY", "15");
            // LOT-M2B01-002 is corrected from 15 to 9.
            d.Type("QTY", "9");
            d.Tap("Save");
            Assert.True(d.WaitFor(() => d.Show().Contains("ITEM-C300 | LOT-M2B01-002 | 9")), d.Show());
            Pause();
            d.Tap("CONFIRM");
            // CONFIRM is answered with "OK / CHK", and the page is then cleared to COUNT 0 and no
            // rows.
            Box(d, "OK / CHK");
            WaitText(d, "COUNT", "0");
            Assert.Equal("0 rows", d.Text("TABLE"));
            d.Tap("LOC_CD");
            d.Scan("M2-B02");                            // its lot is checked at M2-B01 today: no rows
            d.Settle();
            d.Tap("LOTNO");
            d.Scan("LOT-M2B02-001");
            // Scanning the lot at M2-B02 counts it there with its quantity of 60.
            WaitText(d, "COUNT", "1");
            Assert.Contains("ITEM-B200 | LOT-M2B02-001 | 60", d.Show());
        }

        [Fact]
        public void LotCheckMarksScannedLotsAndTriggersTheInterface()
        {
            var d = AppDriver.OpenScreen("자재관리", "위치LOT점검", "MM0090");
            d.Scan("M1-A03");
            // A location scan before any warehouse is picked gives MSG226; the location typed
            // after the pick lists its 3 lots in TOTAL.
            Box(d, "MSG226 / 창고를 선택하세요.");
            d.Pick("WH_CD", "자재창고");
            d.Type("LOC_CD", "M1-A03");
            WaitText(d, "TOTAL", "3");
            d.Tap("LOTNO");
            d.Scan("LOT-M1A03-002");
            // Each lot scan marks its row OK and raises SCAN by one.
            WaitText(d, "SCAN", "1");
            d.Tap("LOTNO");                              // Enter left no field focused and both are filled
            d.Scan("LOT-M1A03-003");
            WaitText(d, "SCAN", "2");
            d.Tap("LOTNO");
            d.Scan("LOT-M1A03-002");                     // already checked: not counted again
            d.Settle();
            Assert.Equal("2", d.Text("SCAN"));
            string shown = d.Show();
            Assert.Contains("OK | ITEM-B200 | 25 | LOT-M1A03-002", shown);
            Assert.Contains("OK | ITEM-C300 | 10 | LOT-M1A03-003", shown);
            // The lot that was never scanned keeps an empty status column.
            Assert.Contains(" | ITEM-A100 | 40 | LOT-M1A03-001", shown);
            d.Tap("INTERFACE");
            // INTERFACE gives an untitled completion alert and empties the table.
            Box(d, " / INTERFACE COMPLITE!!");
            Assert.Equal("0 rows", d.Text("TABLE"));
        }
    }
}
