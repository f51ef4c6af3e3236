/*
 * Declares a nested class that carries three string values: ITEMCD, ITEM_NAME and QTY.
 */
using Xamarin.Forms;

namespace TELROTRA.MM
{
    public partial class MM0045 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            /// <summary>
            /// QTY is declared as a string, not as a numeric type.
            /// </summary>
            public string QTY { get; set; }
        }
    }
}
