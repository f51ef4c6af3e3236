/*
 * Nested row type on the MM0084_1 page, holding three settable string values: ITEMCD, LOTNO and
 * QTY.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TELROTRA.MM
{
    public partial class MM0084_1 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string LOTNO { get; set; }
            /// <summary>
            /// Stored as text, so nothing here checks that it is numeric.
            /// </summary>
            public string QTY { get; set; }

            public TableData()
            {

            }
        }
    }
}
