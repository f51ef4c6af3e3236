using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0060 : ContentPage
    {
        public MM0060()
        {
            // Must run first: it builds the XAML-declared controls.
            InitializeComponent();
        }

        /// <summary>
        /// Row model for the lots grid; every field is a string, so quantity and production date
        /// are stored and shown as text, not parsed values.
        /// </summary>
        public class TableData
        {
            public string LOTNO { get; set; }
            public string QTY { get; set; }
            public string ITEMCD { get; set; }
            public string ITEM_NAME { get; set; }
            public string PROD_DATE { get; set; }
        }
    }
}
