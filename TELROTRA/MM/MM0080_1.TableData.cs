/*
 * Declares a row type nested in the MM0080_1 page, holding five text values for each record.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace TELROTRA.MM
{
    public partial class MM0080_1 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string LOTNO { get; set; }
            /// <summary>
            /// QTY is stored as a string, so any arithmetic on it must parse it first.
            /// </summary>
            public string QTY { get; set; }
            public string M_PALLETNO { get; set; }
            public string B_PALLETNO { get; set; }
        }
    }
}
