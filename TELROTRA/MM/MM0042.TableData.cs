/*
 * Nested record of five settable string properties (item code, name, two quantities, sequence)
 * used by the MM0042 page.
 */
using BarcodeScanner.Mobile;
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms;

namespace TELROTRA.MM
{
    public partial class MM0042 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            /// <summary>
            /// Quantities are held as text, so arithmetic or comparison needs parsing first.
            /// </summary>
            public string ORD_QTY { get; set; }
            public string RST_QTY { get; set; }
            public string SEQ { get; set; }
        }
    }
}
