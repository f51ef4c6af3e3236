/*
 * Builds the page at runtime: it loads the page's XAML markup, then ties each named control to its
 * field by name. It also defines the row type used for grid data, which stores every column as a
 * string.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace TELROTRA.MM
{
    public partial class MM0090 : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // Loading must come first, because the lookups below search the names that this markup
            // registers.
            this.LoadFromXaml(typeof(MM0090));
            TITLE = this.FindByName<Label>("TITLE");
            WH_TITLE = this.FindByName<Label>("WH_TITLE");
            WH_CD = this.FindByName<ComboBoxEdit>("WH_CD");
            LOC_CD = this.FindByName<TextEdit>("LOC_CD");
            LOTNO = this.FindByName<TextEdit>("LOTNO");
            TABLE = this.FindByName<DataGridView>("TABLE");
            INTERFACE = this.FindByName<SimpleButton>("INTERFACE");
            TOTAL = this.FindByName<TextEdit>("TOTAL");
            SCAN = this.FindByName<TextEdit>("SCAN");
        }

        /// <summary>
        /// QTY is stored as text, so any arithmetic needs a parse first.
        /// </summary>
        public class TableData
        {
            public string CHK { get; set; }
            public string ITEMCD { get; set; }
            public string QTY { get; set; }
            public string LOTNO { get; set; }
        }
    }
}
