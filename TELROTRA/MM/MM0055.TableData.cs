/*
 * Nested row type for the MM0055 page, holding barcode, item code, name and quantity.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0055 : ContentPage
    {
        public class TableData
        {
            public string BARCODE {set; get;}
            public string ITEMCD {set; get;}
            public string ITEM_NAME {set; get;}
            /// <summary>
            /// Quantity is stored as text, so numeric use requires parsing it first.
            /// </summary>
            public string QTY {set; get;}
        }
    }
}
