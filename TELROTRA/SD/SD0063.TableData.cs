/*
 * Declares a data class nested in the SD0063 page that holds two settable strings, CLASSIFY1 and
 * LOTNO, and has no behavior of its own.
 */
using System.Net.Http;
using TELROTRA.Resx;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mode = Rg.Plugins.Popup.Enums.PopupAnimation;

using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Editors.Popup;
using Rg.Plugins.Popup.Extensions;
using BarcodeScanner.Mobile;
using DevExpress.XamarinForms.DataGrid;

namespace TELROTRA.SD
{
    public partial class SD0063 : ContentPage
    {        
        public class TableData
        {
            /// <summary>
            /// Both auto-properties stay null until assigned, and nothing here validates their
            /// values.
            /// </summary>
            public string CLASSIFY1 { get; set; }
            public string LOTNO { get; set; }
        }


    }
}
