/*
 * Drives the shipping screens: loading lots or pallets onto a delivery order, confirming the order
 * to the ERP, and packing lots at a packing place. An order is chosen on a picker page (PickOrder,
 * or the 지시 button on SD0054) or typed into DONO, and its look-up loads the customer name and the
 * order lines into the table. ScanLot taps LOTNO, scans, waits until WORKTOTAL reaches the
 * expected count and then settles, so scans in a row do not overlap. ExpectBox matches part of the
 * alert, because server messages carry the order or item code in their text, and then dismisses
 * it.
 */
using Xunit;

namespace TELROTRA.Tests
{
    // Loading pallets onto delivery orders (SD0054, SD0055 with their pickers), the ERP confirm and packing (SD0063),
    // each on its own order or place of stubs/sql/30-shipping.sql.
    public class ShippingTests
    {
        static Device.Device Open(string sub, string code) => AppDriver.OpenScreen("출하관리", sub, code);

        static void ExpectBox(Device.Device d, string text)
        {
            // A substring match, so the title and anything around the text are ignored; a null
            // alert counts as not shown yet.
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.Contains(text)), "alert: " + d.Alert);
            d.Answer(true);
        }

        // Picks the order in the picker page and comes back with its customer and lines.
        static void PickOrder(Device.Device d, string picker, string dono)
        {
            // ORDER opens the picker page named by the caller; after going back, DONO and a
            // non-empty VEND_NAME must both be filled, which shows the order's look-up has run.
            AppDriver.TapAfterPause(d, "ORDER");
            AppDriver.At(d, "TELROTRA.SD." + picker);
            d.Tap(dono);
            d.Back();
            Assert.True(d.WaitFor(() => d.Text("DONO") == dono && d.Text("VEND_NAME") != ""), d.Show());
            d.Settle();
        }

        static void ScanLot(Device.Device d, string lot, string total)
        {
            // LOTNO is always tapped first so the scan goes to the lot field whatever had focus
            // before.
            AppDriver.TapAfterPause(d, "LOTNO");
            d.Scan(lot);
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == total), d.Show());
            d.Settle();
        }

        [Fact]
        public void LoadsAPalletOntoAnOrderPickedFromTheList()
        {
            var d = Open("출하상차", "SD0054");
            AppDriver.TapAfterPause(d, "지시");
            AppDriver.At(d, "TELROTRA.SD.SD0054_1");
            d.Tap("20250701-001");
            d.Back();
            Assert.True(d.WaitFor(() => d.Text("VEND_NAME") == "한빛자동차"), d.Show());
            // A lot of pallet PL0001 (2 x 50) loads the whole pallet onto the line of its item.
            ScanLot(d, "L2507010001", "1");
            Assert.True(d.WaitFor(() => d.Show().Contains("1 | FG-1001 | 프론트 브라켓 | C-88101 | 200 | 100")), d.Show());
        }

        [Fact]
        public void CancelsALoadAndTheLineReloads()
        {
            var d = Open("출하상차", "SD0054");
            d.Type("DONO", "20250701-001");
            ScanLot(d, "PL0003", "1");
            Assert.Contains("2 | FG-1002 | 리어 브라켓 | C-88102 | 60 | 60", d.Show());
            d.Pick("PROC_DIV", "취소");
            ScanLot(d, "PL0003", "0");
            Assert.True(d.WaitFor(() => d.Show().Contains("2 | FG-1002 | 리어 브라켓 | C-88102 | 60 | 0")), d.Show());
        }

        [Fact]
        public void ConfirmsAnOrderToTheErpAfterThePrompt()
        {
            var d = Open("출하상차", "SD0054");
            d.Type("DONO", "20250701-002");
            ScanLot(d, "PL0005", "1");
            AppDriver.TapAfterPause(d, "CONFIRM");
            // The ERP confirm asks first: answering false keeps the order in DONO, while answering
            // true sends it, shows an OK box naming the order, and clears DONO and the table.
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.StartsWith("Confirm ERP I/F")), "alert: " + d.Alert);
            d.Answer(false);
            d.Settle();
            Assert.Equal("20250701-002", d.Text("DONO"));
            AppDriver.TapAfterPause(d, "CONFIRM");
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.StartsWith("Confirm ERP I/F")), "alert: " + d.Alert);
            d.Answer(true);
            ExpectBox(d, "DONO 20250701-002 : OK!!!!!");
            Assert.Equal("", d.Text("DONO"));
            Assert.Contains("TABLE (DataGridView): 0 rows", d.Show());
            // The confirmed order is closed: it cannot be loaded again.
            d.Type("DONO", "20250701-002");
            ExpectBox(d, "이미 ERP 확정된 출하지시입니다");
        }

        [Fact]
        public void LoadsWithConfirmedQuantitiesAndConfirms()
        {
            var d = Open("출하확정", "SD0055");
            PickOrder(d, "SD0055_1", "20250702-001");
            ScanLot(d, "PL0004", "1");
            // SD0055 rows have one more column than SD0054 rows, and it reads 1 after this pallet.
            Assert.True(d.WaitFor(() => d.Show().Contains("FG-1002 | 리어 브라켓 | C-88102 | 60 | 60 | 1")), d.Show());
            AppDriver.TapAfterPause(d, "CONFIRM");
            Assert.True(d.WaitFor(() => d.Alert != null && d.Alert.StartsWith("Confirm ERP I/F")), "alert: " + d.Alert);
            d.Answer(true);
            ExpectBox(d, "DONO 20250702-001 : OK!!!!!");
            Assert.Equal("", d.Text("DONO"));
        }

        [Fact]
        public void PacksALotAtAPlaceAndClearsThePlace()
        {
            var d = Open("포장", "SD0063");
            // Picking the place loads the lot already there at 20; scanning another lot raises
            // PKG_QTY to 30, so the new lot adds 10, and it is listed under A with the earlier lot
            // under B.
            d.Pick("LOC_CD", "포장대 2");
            Assert.True(d.WaitFor(() => d.Text("PKG_QTY") == "20"), d.Show());
            Assert.Contains("B | L2507020002", d.Show());
            AppDriver.TapAfterPause(d, "LOTNO");
            d.Scan("L2507020003");
            Assert.True(d.WaitFor(() => d.Text("PKG_QTY") == "30"), d.Show());
            Assert.Contains("A | L2507020003", d.Show());
            d.Settle();
            // CLEAR empties the place: the table has no rows and PKG_QTY is 0.
            AppDriver.TapAfterPause(d, "CLEAR");
            Assert.True(d.WaitFor(() => d.Show().Contains("TABLE (DataGridView): 0 rows") && d.Text("PKG_QTY") == "0"), d.Show());
        }

        [Fact]
        public void AnUnknownOrderGivesTheServersBox()
        {
            var d = Open("출하상차", "SD0054");
            d.Type("DONO", "20259999");
            // An unknown order shows the server's message with the procedure name and the typed
            // DONO, and the table stays empty.
            ExpectBox(d, "PDA_SD0054_GET_DONO / 출하지시가 없습니다: 20259999");
            d.Settle();
            Assert.Contains("TABLE (DataGridView): 0 rows", d.Show());
        }

        [Fact]
        public void APalletOfAnItemNotOnTheOrderIsRefused()
        {
            var d = Open("출하상차", "SD0054");
            d.Type("DONO", "20250701-001");
            AppDriver.TapAfterPause(d, "LOTNO");
            // PL0005 is the pallet loaded onto order 20250701-002 above; its item FG-2001 is not
            // on 20250701-001, so the scan is refused and nothing is counted.
            d.Scan("PL0005");
            ExpectBox(d, "출하지시에 없는 품목입니다: FG-2001");
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void ALotBeforeAPlaceAsksForThePlace()
        {
            var d = Open("포장", "SD0063");
            AppDriver.TapAfterPause(d, "LOTNO");
            d.Scan("L2507020004");
            // A lot scanned before a place is chosen gives an untitled alert naming LOC_CD, and
            // nothing is listed.
            ExpectBox(d, " / LOC_CD");
            Assert.Contains("TABLE (DataGridView): 0 rows", d.Show());
        }
    }
}
