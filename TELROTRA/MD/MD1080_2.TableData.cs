/*
 * Declares a nested row type inside the MD1080_2 page that holds eleven settable string properties
 * and has no behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.DataGrid;
using System.Net.Http;
using Xamarin.Essentials;
using DevExpress.XamarinForms.Editors;

namespace TELROTRA.MD
{
    public partial class MD1080_2 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            public string SPEC { get; set; }
            public string LOC_NM { get; set; }
            /// <summary>
            /// OUT_QTY, USE_QTY and RETURN_QTY are strings, so any arithmetic on them must first
            /// parse the text and handle empty or non-numeric values.
            /// </summary>
            public string OUT_QTY { get; set; }
            public string USE_QTY { get; set; }
            public string RETURN_QTY { get; set; }
            public string LOTNO { get; set; }
            public string LOTNO_SEQ { get; set; }
            public string WH_CD { get; set; }
            public string LOC_CD { get; set; }
        }
    }
}
