/*
 * Nested row type for MM0040 holding four settable string properties.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;


namespace TELROTRA.MM
{
    public partial class MM0040 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            /// <summary>
            /// Quantities are strings, so arithmetic needs parsing first.
            /// </summary>
            public string REC_QTY { get; set; }
            public string IN_QTY { get; set; }
        }

    }
}
