
/*
 * Holds one item line nested in the MM0043 page; all five properties are plain settable strings
 * with no validation.
 */
using Xamarin.Forms;
using DevExpress.XamarinForms.DataGrid;

namespace TELROTRA.MM
{
    public partial class MM0043 : ContentPage
    {
        public class TableData
        {
                public string ITEMCD { set; get; }           // 품목
                public string ITEM_NAME { set; get; }        // 품명
                /// <summary>
                /// Quantities are stored as text, so arithmetic or numeric comparison needs parsing
                /// first.
                /// </summary>
                public string ORD_QTY { set; get; }          // 지시수량
                public string RST_QTY { set; get; }          // 완료수량
                public string SEQ { set; get; }              // 라인번호

        }
    }
}
