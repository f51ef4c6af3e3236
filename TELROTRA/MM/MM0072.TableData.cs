/*
 * Declares a plain row type nested in MM0072, with five settable string properties and no
 * behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using BarcodeScanner.Mobile;
using DevExpress.XamarinForms.DataGrid;


namespace TELROTRA.MM
{
    public partial class MM0072 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            /// <summary>
            /// Both values are strings, so any arithmetic needs parsing first, and nothing here
            /// rejects empty or non-numeric text.
            /// </summary>
            public string ORD_QTY { get; set; }
            public string RST_QTY { get; set; }
            public string SEQ { get; set; }
        }



    }
}
