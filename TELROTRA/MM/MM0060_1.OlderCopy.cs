/*
 * A Xamarin.Forms page with no navigation bar, painted with the app's shared background color,
 * whose back button pops it off the navigation stack; it also declares a string-only row type.
 */
using TELROTRA.CallApi;
using TELROTRA.Common;
using TELROTRA.Control.Utill;
using TELROTRA.DataService;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0060_1 : ContentPage
    {
        public MM0060_1(MM0060 parent)
        {
            InitializeComponent();


            // With the bar hidden, the page has no built-in back control, so BackButton_Clicked is
            // its way back.
            NavigationPage.SetHasNavigationBar(this, false);


            // The resource indexer throws if the key is missing, and the cast fails if the stored
            // value isn't a Color.
            BackgroundColor = (Color)Application.Current.Resources["AppBackgroundColor"];

        }



        /// <summary>
        /// Every field, the quantity included, is held as a string.
        /// </summary>
        public class DETAIL
        {
            public string ITEMCD { get; set; }
            public string FROM_ { get; set; }
            public string TO_ { get; set; }
            public string ITEM_NAME { get; set; }
            public string NEED_QTY { get; set; }
            public string WORKER { get; set; }
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            
            await Navigation.PopAsync();
        }

        async void Menu_Clicked(object sender, EventArgs e)
        {

        }

    }
}
