/*
 * Nested row type of MM0050 with six string properties, ITEMCD through LOC_NM, each a plain
 * get/set with no logic.
 */
namespace TELROTRA.MM
{
    public partial class MM0050
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEMNM { get; set; }
            public string UNIT_QTY { get; set; }
            public string WH_CD { get; set; }
            public string LOC_CD { get; set; }
            public string LOC_NM { get; set; }
        }
    }
}
