/*
 * A navigation page whose layout can be paused with a flag, so size changes are dropped while the
 * flag is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage()
        {
            InitializeComponent();
        }

        public CustomNavigationPage(Page root)
            : base(root)
        {
            InitializeComponent();
        }

        public bool IgnoreLayoutChange { get; set; }

        protected override void OnSizeAllocated(double width, double height)
        {
            // While the flag is true, children keep their last layout until a later size
            // allocation arrives with the flag cleared.
            if (!IgnoreLayoutChange)
            {
                base.OnSizeAllocated(width, height);
            }
        }
    }
}
