/*
 * Checks the mould screens: inspection judgments, placing moulds on a location, repair requests
 * with their spare parts and returns, mould information, and moulds by warehouse. Shows and Alerts
 * each wait, assert and then call Settle, so the next input starts on a quiet screen. The
 * spare-part tests share SpareParts, which opens M-1002's request and its MD1080_1 pop-up. Grid
 * contents are read through Rows from the grid's row objects rather than from the screen text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.XamarinForms.DataGrid;
using Xunit;

namespace TELROTRA.Tests
{
    // The mould screens (MD), logged in to the mould division, on the rows of stubs/sql/27-moulds.sql.
    public class MouldTests
    {
        static Device.Device Open(string sub, string code) => AppDriver.OpenScreen("금형관리", sub, code, "금형");

        // The grid's rows, one a line, cells joined by " | ".
        static string Rows(Device.Device d) => string.Join("\n", d.Find<DataGridView>("TABLE").GetRows()
            .Select(r => string.Join(" | ", r.GetType().GetProperties().Select(p => p.GetValue(r)))));

        /// <summary>
        /// Waits until some grid row contains text. On failure it prints all rows.
        /// </summary>
        static void Shows(Device.Device d, string text)
        {
            Assert.True(d.WaitFor(() => Rows(d).Contains(text)), "rows:\n" + Rows(d));
            d.Settle();
        }

        /// <summary>
        /// The alert must equal the text exactly and is then answered with OK.
        /// </summary>
        static void Alerts(Device.Device d, string alert)
        {
            Assert.True(d.WaitFor(() => d.Alert != null), "no alert");
            Assert.Equal(alert, d.Alert);
            d.Answer(true);
            d.Settle();
        }

        [Fact]
        public void InspectionJudgesACheckLine()
        {
            var d = Open("금형점검", "MD1041");
            d.Tap("SEARCH");
            // Searching before a check division is picked raises an alert with an empty code and
            // CHECK DIV.
            Alerts(d, " / CHECK DIV");
            d.Pick("CHK_DIV", "일상점검");
            d.Type("MOLD_CD", "m-1001");
            Assert.True(d.WaitFor(() => d.Text("MOLD_NM") == "도어트림 금형"));
            // string.Join writes a null cell as empty, so the empty slot after 누수 없음 is where the
            // judgment will appear.
            Shows(d, "냉각수 누수 | 육안 | 누수 없음 |  |");
            // Saving the selected line with no judgment raises the JUDGMENT alert. After 합격 is
            // picked, the line is tapped again before Save; the judgment then fills that slot, and
            // the OK sound is logged after from.
            d.Tap("냉각수 누수");
            AppDriver.TapAfterPause(d, "Save");
            Alerts(d, " / JUDGMENT");
            d.Pick("JUDGMENT", "합격");
            d.Tap("냉각수 누수");
            int from = d.LogCount;
            AppDriver.TapAfterPause(d, "Save");
            Shows(d, "냉각수 누수 | 육안 | 누수 없음 | 합격 |");
            Assert.True(d.WaitForLine("sound: ok", from));
        }

        [Fact]
        public void PlacingAMouldListsItOnTheLocation()
        {
            var d = Open("금형위치등록", "MD1060");
            // The location is entered first, and the mould typed after it is listed with that
            // location.
            d.Type("LOC_CD", "A1-02");
            d.Settle();
            d.Type("EQUIP_CD", "M-1003");
            Shows(d, "M-1003 | 콘솔 금형 | NO-03 | 금형 02 | 사출 3호기");
            d.Type("EQUIP_CD", "M-9999");
            // An unregistered mould brings back the server's message after the procedure name and
            // is not added to the rows.
            Alerts(d, "PDA_MD1060_PROCESS / 등록되지 않은 금형입니다: M-9999");
            Assert.DoesNotContain("M-9999", Rows(d));
            d.Type("LOC_CD", "R1-02");                   // a location with no moulds: the list is cleared
            Assert.True(d.WaitFor(() => d.Text("TABLE") == "0 rows"), "rows:\n" + Rows(d));
        }

        [Fact]
        public void RepairRequestIsSavedWithItsEndTimeAndDeleted()
        {
            var d = Open("금형수리요청", "MD1080");
            // The mould code is typed lower-case, and the name lookup still succeeds.
            d.Type("EQUIP_CD", "m-1001");
            Assert.True(d.WaitFor(() => d.Text("MOLD_NM") == "도어트림 금형"));
            d.Settle();
            AppDriver.TapAfterPause(d, "Save");
            // Saving before DWTMCD is picked raises the DWTMCD alert.
            Alerts(d, " / DWTMCD");
            d.Pick("DWTMCD", "금형파손");
            AppDriver.TapAfterPause(d, "Save");
            Shows(d, "M-1001 | 도어트림 금형 | 금형파손");
            // E_TIME is filled in as yyyy-MM-dd HH:mm.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d$", d.Text("E_TIME"));
            // The request number is read from M-1001's row: RQ, eight digits, a dash and a number,
            // followed by a cell of 1. Tapping it selects the row for DELETE, after which M-1002's
            // request must still be listed.
            string docno = Regex.Match(Rows(d), @"M-1001 \| .* \| (RQ\d{8}-\d+) \| 1").Groups[1].Value;
            d.Tap(docno);
            AppDriver.TapAfterPause(d, "DELETE");
            Assert.True(d.WaitFor(() => !Rows(d).Contains(docno) && Rows(d).Contains("M-1002")), "rows:\n" + Rows(d));
        }

        // MD1080 → spare parts (MD1080_1) for the open request of M-1002.
        static Device.Device SpareParts()
        {
            var d = Open("금형수리요청", "MD1080");
            d.Type("EQUIP_CD", "M-1002");
            Assert.True(d.WaitFor(() => d.Text("MOLD_NM") == "범퍼 금형"));
            d.Settle();
            AppDriver.TapAfterPause(d, "SPARE");
            AppDriver.At(d, "TELROTRA.MD.MD1080_1");
            return d;
        }

        [Fact]
        public void SparePartUseIsSaved()
        {
            var d = SpareParts();
            // The listed part starts at 4 and 2 in its quantity cells. Saving before a warehouse
            // is picked raises MSG226.
            Shows(d, "SP-100 | 이젝터 핀 | D6x150 | 보전 01 | 4 | 2 | SPL-0001 | 1");
            AppDriver.TapAfterPause(d, "Save");
            Alerts(d, "MSG226 / 창고를 선택하세요.");
            d.Pick("WH_CD", "보전자재창고");
            // The lower-case location resolves to SP-100 at 보전 01. Tapping the part's row loads
            // OUT_QTY 4, USE_QTY is changed to 3, and after the save the row shows 3.
            d.Type("LOC_CD", "r1-01");
            Assert.True(d.WaitFor(() => d.Text("ITEMCD") == "SP-100" && d.Text("LOC_NM") == "보전 01"));
            d.Settle();
            d.Tap("이젝터 핀");
            Assert.Equal("4", d.Text("OUT_QTY"));
            d.Type("USE_QTY", "3");
            AppDriver.TapAfterPause(d, "Save");
            Shows(d, "SP-100 | 이젝터 핀 | D6x150 | 보전 01 | 4 | 3 |");
        }

        [Fact]
        public void UnusedPartsGoBackByTheirLocation()
        {
            var d = SpareParts();
            AppDriver.TapAfterPause(d, "RETURN");
            AppDriver.At(d, "TELROTRA.MD.MD1080_2");
            // The return row reads 3, 1 and 2 before its lot number. 3 - 1 = 2 is also what
            // RETURN_QTY loads once the location matches.
            Shows(d, "SP-200 | 가이드 부시 | D20x40 | 보전 02 | 3 | 1 | 2 | SPL-0002 | 1 | R100 | R1-02");
            // R1-09 matches no listed part, so ITEMCD stays empty. r1-02, the row's last cell,
            // fills the item, its return quantity and location name, and the save removes the row.
            d.Type("LOC_CD", "R1-09");
            d.Settle();
            Assert.Equal("", d.Text("ITEMCD"));
            d.Type("LOC_CD", "r1-02");
            Assert.True(d.WaitFor(() => d.Text("ITEMCD") == "SP-200" && d.Text("RETURN_QTY") == "2" && d.Text("LOC_NM") == "보전 02"));
            AppDriver.TapAfterPause(d, "Save");
            Assert.True(d.WaitFor(() => !Rows(d).Contains("SP-200")), "rows:\n" + Rows(d));
        }

        [Fact]
        public void MouldInformationShowsTheMould()
        {
            var d = Open("금형정보", "MD5040");
            d.Type("EQUIP_CD", "m-1002");
            Assert.True(d.WaitFor(() => d.Text("MOLD_NM") == "범퍼 금형"));
            // The lower-case code comes back upper-cased.
            Assert.Equal("M-1002", d.Text("EQUIP_CD"));
            Assert.Equal("20220601", d.Text("MAKE_DATE"));
            Assert.Equal("300000", d.Text("MAX_SHOT"));
            Assert.Equal("금형창고", d.Text("WH_NM"));
            d.Settle();
            d.Type("EQUIP_CD", "M-9999");
            // An unknown code raises the server's message and clears the shown name.
            Alerts(d, "PDA_MD5040_GET_EQUIP / 등록되지 않은 금형입니다: M-9999");
            Assert.Equal("", d.Text("MOLD_NM"));
        }

        [Fact]
        public void MouldsOfAWarehouseNeedAWarehouse()
        {
            var d = Open("창고별금형", "MD5071");
            d.Tap("SEARCH");
            Alerts(d, "MSG226 / 창고를 선택하세요.");
            d.Pick("WH_CD", "금형창고");
            AppDriver.TapAfterPause(d, "SEARCH");
            Shows(d, "M-1001 | 도어트림 금형 | NO-01 | 금형 01 | 프레스 1호기");
            // Back returns to the sub-menu, and 금형점검현황 there opens MD1042.
            d.Back();
            AppDriver.At(d, "TELROTRA.MENU.SubMenuPage");
            AppDriver.TapAfterPause(d, "금형점검현황");
            AppDriver.At(d, "TELROTRA.MD.MD1042");
        }
    }
}
