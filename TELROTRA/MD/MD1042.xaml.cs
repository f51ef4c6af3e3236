/*
 * Code-behind for a build-time compiled XAML page whose content comes entirely from markup.
 */
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MD1042 : ContentPage
    {
        public MD1042()
        {
            // Builds the markup's elements; named elements are null until this call runs.
            InitializeComponent();
        }
    }
}
