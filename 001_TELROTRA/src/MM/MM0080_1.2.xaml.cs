using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Navigation;
using TELROTRA.Common;
using TELROTRA.Popup;
using TELROTRA.Resx;
using Plugin.BarcodeScanner.Mobile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0080_1 : ContentPage
    {
        /// <summary>
        /// Code-behind must supply every XAML event handler named in the markup, or compilation
        /// fails.
        /// </summary>
        public MM0080_1()
        {
            // Builds the XAML tree so named controls like LOC_CD and TABLE exist.
            InitializeComponent();
        }
    }
}
