/*
 * Gives the page a parameterless constructor that does nothing but build its components.
 */
using DevExpress.XamarinForms.Navigation;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TELROTRA.MM
{
    public partial class MM0080_1 : ContentPage
    {
        public MM0080_1()
        {
            // Creates the page's declared elements, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
