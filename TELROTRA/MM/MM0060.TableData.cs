/*
 * Declares a nested row type inside the MM0060 page that holds five settable string properties.
 */
using Xamarin.Forms;

namespace TELROTRA.MM
{
    public partial class MM0060 : ContentPage
    {
        public class TableData
        {
            public string LOTNO { get; set; }
            /// <summary>
            /// QTY is a string, so numeric use requires parsing first.
            /// </summary>
            public string QTY { get; set; }
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            public string PROD_DATE { get; set; }
        }
    }
}
