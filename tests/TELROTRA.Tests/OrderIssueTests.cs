/*
 * Checks the issue screens: issuing lots against a picked order line, cancelling an issue,
 * miscellaneous issues, and moving lots by a picked request. Box waits until the alert equals the
 * given text, answers it with OK and settles the screen. Each test starts its screen through Open
 * and reads the results back from WORKTOTAL, the fields and the grid text.
 */
using Xunit;

namespace TELROTRA.Tests
{
    // Issues against order lines (MM0072, MM0072_1), miscellaneous issues (MM0073) and moves by request (MM0074, MM0074_1),
    // on the seed rows of stubs/sql/24-issues.sql; each test uses lots of its own.
    public class OrderIssueTests
    {
        static Device.Device Open(string caption, string code) => AppDriver.OpenScreen("자재관리", caption, code);

        static void Box(Device.Device d, string alert)
        {
            // On failure the message is the alert actually shown.
            Assert.True(d.WaitFor(() => d.Alert == alert), d.Alert);
            d.Answer(true);
            d.Settle();
        }

        [Fact]
        public void IssueAgainstAPickedOrderLine()
        {
            var d = Open("지시라인출고", "MM0072");
            // The order is picked in the MM0072_1 list, and Back carries it to MM0072, whose
            // VENDCD then reads V100.
            d.Tap("ORDER");
            AppDriver.At(d, "TELROTRA.MM.MM0072_1");
            d.Tap("20240501001");
            d.Back();
            AppDriver.At(d, "TELROTRA.MM.MM0072");
            Assert.Equal("V100", d.Text("VENDCD"));
            // Tapping a line selects it and fills ORD_SEQ. Tapping LOTNO gives that field the
            // focus, so the scan lands there.
            d.Tap("브라켓 A");
            Assert.Equal("1", d.Text("ORD_SEQ"));
            d.Tap("LOTNO");
            d.Scan("l240501-0001");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            Assert.Equal("100", d.Text("QTY"));
            // The chosen line's fourth cell shows the lot's 100 beside the line's 300.
            Assert.Contains("RM-1001 | 브라켓 A | 300 | 100 | 1", d.Show());
        }

        [Fact]
        public void LotWithNoOrderLineChosenAsksForALine()
        {
            var d = Open("지시라인출고", "MM0072");
            // The scan goes to the order field and loads its two lines. A lot typed before any
            // line is tapped raises MSG034, and nothing is issued: the line's fourth cell stays 0.
            d.Scan("20240502001");
            Assert.True(d.WaitFor(() => d.Text("TABLE") == "2 rows"), d.Show());
            d.Settle();
            d.Type("LOTNO", "L240501-0007");
            Box(d, "MSG034 / 지시 항목을 선택하세요.");
            Assert.Equal("0", d.Text("WORKTOTAL"));
            Assert.Contains("RM-1003 | 와셔 8 | 2000 | 0 | 1", d.Show());
        }

        [Fact]
        public void CancelTakesTheIssueBackAndReloadsTheLines()
        {
            var d = Open("지시라인출고", "MM0072");
            d.Scan("20240502001");
            Assert.True(d.WaitFor(() => d.Text("TABLE") == "2 rows"), d.Show());
            d.Settle();
            // Issuing L240501-0007 on 와셔 8 raises that line's fourth cell from 0 to 1000. With
            // PROC_DIV on 취소, entering the same lot again takes the cell back to 0 and WORKTOTAL
            // to 0.
            d.Tap("와셔 8");
            d.Type("LOTNO", "L240501-0007");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            Assert.Contains("RM-1003 | 와셔 8 | 2000 | 1000 | 1", d.Show());
            d.Pick("PROC_DIV", "취소");
            d.Type("LOTNO", "L240501-0007");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "0"), d.Show());
            Assert.True(d.WaitFor(() => d.Show().Contains("RM-1003 | 와셔 8 | 2000 | 0 | 1")));
        }

        [Fact]
        public void MiscellaneousIssueOfAScannedLot()
        {
            var d = Open("기타출고", "MM0073");
            // DEF_TYPE shows only once OUT_TYPE is 불량출고. With 폐기출고, in the next test, it stays
            // hidden.
            Assert.False(d.IsShown("DEF_TYPE"));
            d.Pick("OUT_TYPE", "불량출고");
            Assert.True(d.WaitFor(() => d.IsShown("DEF_TYPE")));
            d.Settle();
            d.Pick("VENDCD", "한빛가공");
            // Scanning the lot fills its item, quantity and location name and adds one to
            // WORKTOTAL.
            d.Scan("L240501-0006");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            Assert.Equal("RM-1003", d.Text("ITEMCD"));
            Assert.Equal("1000", d.Text("QTY"));
            Assert.Equal("부자재 B-01", d.Text("LOC_NAME"));
        }

        [Fact]
        public void UnknownLotLeavesTheFieldsAndShowsTheServersNo()
        {
            var d = Open("기타출고", "MM0073");
            d.Pick("OUT_TYPE", "폐기출고");
            d.Settle();
            d.Pick("VENDCD", "세진자원");
            Assert.False(d.IsShown("DEF_TYPE"));
            // A lot the server refuses leaves ITEMCD empty and WORKTOTAL at 0.
            d.Scan("L999-0000");
            Box(d, "PDA_MM0073_PROCESS / 출고할 수 있는 LOT가 아닙니다.");
            Assert.Equal("", d.Text("ITEMCD"));
            Assert.Equal("0", d.Text("WORKTOTAL"));
        }

        [Fact]
        public void MoveLotsByAPickedRequest()
        {
            var d = Open("이동요청처리", "MM0074");
            // Tapping a request in MM0074_1 loads its two lines into TABLE2 there. Back brings the
            // request number into ORDERNO.
            d.Tap("LIST");
            AppDriver.At(d, "TELROTRA.MM.MM0074_1");
            d.Tap("MOV2405-001");
            Assert.True(d.WaitFor(() => d.Text("TABLE2") == "2 rows"));
            d.Settle();
            d.Back();
            AppDriver.At(d, "TELROTRA.MM.MM0074");
            Assert.Equal("MOV2405-001", d.Text("ORDERNO"));
            d.Tap("LOTNO");
            d.Scan("L240501-0002");
            Assert.True(d.WaitFor(() => d.Text("WORKTOTAL") == "1"), d.Show());
            d.Settle();
            // The scanned lot's 100 now shows against RM-1001's 200.
            Assert.Contains("RM-1001 | 200 | 브라켓 A | 100", d.Show());
        }

        [Fact]
        public void UnknownRequestKeepsTheLines()
        {
            var d = Open("이동요청처리", "MM0074");
            d.Type("ORDERNO", "MOV2405-002");
            Assert.True(d.WaitFor(() => d.Text("TABLE") == "2 rows"));
            d.Settle();
            // After a valid request has loaded, an unknown one raises the server's message, but
            // the earlier lines stay, with RM-2001 still at 0.
            d.Type("ORDERNO", "MOV2405-999");
            Box(d, "PDA_MM0074_GET_ORD_LIST / 이동요청이 없습니다.");
            Assert.Contains("RM-2001 | 50 | 포장박스 | 0", d.Show());
        }
    }
}
