/*
 * Calls the core's static helpers directly, with no device or server: barcode clean-up, and the
 * language look-up through the shared Global_Variable.dtLanguage table.
 */
using System.Data;
using Xunit;

namespace TELROTRA.Tests
{
    // The core's own rules that need no host: barcode conversion and the dictionary look-up.
    public class CoreRulesTests
    {
        const char GS = (char)29;

        [Fact]
        public void GetConvertBarcode_TakesTheLotOfA2DBarcode()
        {
            // A record of GS-separated fields ending in char 4; the expected result is its last
            // field before the closing GS and char 4.
            string scan = "[)>" + (char)30 + "06" + GS + "VTELRO" + GS + "PITEM-01" + GS + "Q100" + GS + "S20261213" + GS + "250211125893-5" + GS + (char)4;
            Assert.Equal("250211125893-5", ClsModule.GetConvertBarcode(scan, ""));
        }

        [Fact]
        public void GetConvertBarcode_CleansPlainText()
        {
            // GS becomes "@", char 30 becomes "_", and the leading space and trailing CR LF are
            // trimmed.
            Assert.Equal("LOT@1_2", ClsModule.GetConvertBarcode(" LOT" + GS + "1" + (char)30 + "2\r\n", ""));
            // "A" keeps line breaks out of the replacement but still trims.
            Assert.Equal("A!B", ClsModule.GetConvertBarcode("A" + (char)4 + "B ", "A"));
        }

        [Fact]
        public void GetMessageStr_ReadsTheDictionaryAndFallsBackToTheCode()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE");
            dt.Columns.Add("NAME");
            dt.Rows.Add("LINE DIV", "라인구분");
            Global_Variable.dtLanguage = dt;
            try
            {
                // LINE_DIV matches the CODE "LINE DIV", underscore against space; an unknown code
                // comes back with spaces in place of its underscores.
                Assert.Equal("라인구분", ClsModule.GetMessageStr("LINE_DIV"));
                Assert.Equal("NOT THERE", ClsModule.GetMessageStr("NOT_THERE"));
                Global_Variable.dtLanguage = null;
                Assert.Equal("LINE_DIV", ClsModule.GetMessageStr("LINE_DIV"));
            }
            finally
            {
                // Resets the shared static so that later tests see no dictionary.
                Global_Variable.dtLanguage = null;
            }
        }
    }
}
