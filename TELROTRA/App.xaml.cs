/*
 * Starts the app by setting up the DevExpress editor, grid and navigation libraries, loading the
 * XAML, showing the main page inside a navigation page whose layout can be paused, and publishing
 * two global settings as app-wide resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Navigation;

namespace TELROTRA
{
    public partial class App : Application
    {
        public App()
        {
            // These run before InitializeComponent so the DevExpress types are ready before any
            // XAML that uses them loads.
            DevExpress.XamarinForms.Editors.Initializer.Init();
            DevExpress.XamarinForms.DataGrid.Initializer.Init();
            DevExpress.XamarinForms.Navigation.Initializer.Init();

            InitializeComponent();

            MainPage = new CustomNavigationPage(new MainPage());

            // Add throws if either key is already defined, for example in App.xaml.
            Application.Current.Resources.Add("EnableKeyboard", Global_Variable.Keyboard);
            Application.Current.Resources.Add("EnableCamera", Global_Variable.Camera);
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            Console.Write("OnSleep");
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            Console.Write("OnResume");
        }
    }

}
