/*
 * A Xamarin.Forms page built from XAML compiled at build time; its constructor only loads that
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DevExpress.Data.Filtering;
using DevExpress.XamarinForms.Navigation;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0051 : ContentPage
    {
        public MM0051()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
