/*
 * A popup page that shows an update's progress as a percentage label and bar, and can be dismissed
 * with a cancel button or by dragging it downward. A new completion source is created each time
 * the page appears and is completed when the page disappears, so callers can await PopupClosedTask
 * to learn when the popup has closed.
 */
using System;
using System.Threading.Tasks;
using DevExpress.XamarinForms.Core;
using TELROTRA.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.POPUP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatingPage : PopupPage
    {

        TaskCompletionSource<bool> _taskCompletionSource;
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;
        double verticaltransition = 0;
        public UpdatingPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _taskCompletionSource.SetResult(true);
        }
        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Pops every popup on the stack, not only this page.
            await PopupNavigation.Instance.PopAllAsync();
        }
        public void SetUpdate(int _pro)
        {
            PROGRESS_TEXT.Text = $"{_pro}%";
            // Dividing by 100.0 keeps the fraction: 45 gives the label "45%" and a progress of
            // 0.45.
            PROGRESS_BAR.Progress = _pro / 100.0;
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
        }

        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // The drag distance is scaled by ten, so a 10-unit pull moves the popup 100
                    // units down, while upward drags snap it back to 0.
                    verticaltransition = e.TotalY * 10;
                    if (verticaltransition > 0)
                    {
                        await POPUP.TranslateTo(POPUP.TranslationX, verticaltransition, 250);
                    }
                    else
                    {
                        await POPUP.TranslateTo(POPUP.TranslationX, 0, 100);
                    }
                    break;
                case GestureStatus.Completed:
                    // A scaled drag beyond 75 (a raw pull over 7.5 units) dismisses the popup
                    // through the cancel handler when the stack is not empty. Otherwise the popup
                    // moves to the unscaled drag offset.
                    if (verticaltransition > (75))
                    {
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            CancelButton_Clicked(null, null);
                        }
                    }
                    else
                    {
                        await POPUP.TranslateTo(POPUP.TranslationX, e.TotalY, 250);
                    }
                    break;
            }
        }
    }
}
