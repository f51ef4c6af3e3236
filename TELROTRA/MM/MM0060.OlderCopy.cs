/*
 * A XAML-compiled page whose only behavior is its back button, which hands the page itself to the
 * app's MoveMenu for navigation.
 */
using DevExpress.XamarinForms.Editors;
using TELROTRA.Resx;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TELROTRA.Model.MM;
using Newtonsoft.Json;
using TELROTRA.Class;
using DevExpress.XamarinForms.Navigation;
using DevExpress.XamarinForms.Core;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0060 : ContentPage
    {
        public MM0060()
        {
            // Builds the controls declared in the page's XAML; named elements stay null until this
            // call returns.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Only the base handler runs, so nothing is reloaded each time the page appears.
            base.OnAppearing();
        }

        #region Event
        /// <summary>
        /// 뒤로 가기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, System.EventArgs e)
        {
            (App.Current as App).MoveMenu(this);
        }
        #endregion
    }
}
