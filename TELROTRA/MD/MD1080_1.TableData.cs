/*
 * Holds one row of item data for the MD1080_1 page as a nested class whose properties are all
 * strings.
 */
using Xamarin.Forms;                        // 필수
using Xamarin.Forms.Xaml;                  // 필수
using DevExpress.XamarinForms.Editors;    // 필수
using DevExpress.XamarinForms.Navigation;   // 필수


namespace TELROTRA.MD
{
    public partial class MD1080_1 : ContentPage
    {
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            public string SPEC { get; set; }
            public string LOC_NM { get; set; }
            /// <summary>
            /// Quantities are kept as strings, so any arithmetic or numeric comparison needs
            /// parsing first.
            /// </summary>
            public string OUT_QTY { get; set; }
            public string USE_QTY { get; set; }
            public string LOTNO { get; set; }
            public string LOTNO_SEQ { get; set; }

        }
    }
}
