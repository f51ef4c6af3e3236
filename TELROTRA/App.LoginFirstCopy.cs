/*
 * Starts the app with the login page inside a NavigationPage, so later screens can be pushed onto
 * a back stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new LoginPage());
        }
        protected override void OnStart()
        {
        }
        protected override void OnSleep()
        {
        }
        protected override void OnResume()
        {
        }
    }
}
