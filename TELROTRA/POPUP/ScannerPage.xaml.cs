/*
 * Shows a barcode-scanning popup that reads a code either from the live camera view or from an
 * image file the user picks, and hands the text back to whoever opened it. Either path stores the
 * first barcode's DisplayValue in result and then pops all popups. OnAppearing creates a fresh
 * TaskCompletionSource and OnDisappearing completes it with result, so a caller awaits
 * PopupClosedTask to get the scanned text once the page closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BarcodeScanner.Mobile.XamarinForms;
using BarcodeScanner.Mobile.Core;
using Xamarin.Essentials;
using System.IO;

namespace TELROTRA.POPUP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScannerPage : PopupPage
    {
        private string result = string.Empty;
        /// <summary>
        /// Set by the first camera detection so that later detection events during the same showing
        /// are ignored; cleared again in OnAppearing.
        /// </summary>
        private bool _detected;
        private TaskCompletionSource<string> _taskCompletionSource;
        /// <summary>
        /// The backing source is only created in OnAppearing, so this should be read after the page
        /// has appeared.
        /// </summary>
        public Task<string> PopupClosedTask => _taskCompletionSource.Task;
        public ScannerPage()
        {
            InitializeComponent();
            Methods.SetSupportBarcodeFormat(BarcodeFormats.All);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Methods.SetSupportBarcodeFormat(BarcodeFormats.All);
            // A new source for each showing gives every appearance its own task, which
            // OnDisappearing then completes.
            _taskCompletionSource = new TaskCompletionSource<string>();
            _detected = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This is how the scanned value reaches the caller: closing the page by cancel,
            // gallery or camera all end here with whatever result currently holds.
            _taskCompletionSource.SetResult(result);
        }

        async void CancelButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Closes without touching result, so the caller receives the value result already had.
            await PopupNavigation.Instance.PopAllAsync();
        }

        void FlashlightButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The button icon and text are switched along with the torch so they always reflect
            // its new state.
            if (Camera.TorchOn == false)
            {
                Camera.TorchOn = true;
                FlashlightButton.Icon = "flash_on";
                FlashlightButton.Text = "Flash ON";
            }
            else
            {
                Camera.TorchOn = false;
                FlashlightButton.Icon = "flash_off";
                FlashlightButton.Text = "Flash OFF";
            }
        }

        async void GalleryButton_Clicked(System.Object sender, System.EventArgs e)
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            if (status == PermissionStatus.Granted)
            {
                var photo = await FilePicker.PickAsync();
                if (photo == null) { return; }
                var stream = await photo.OpenReadAsync();
                // The whole file is read into one buffer sized from the stream length before it is
                // passed to the scanner.
                var bytes = new byte[stream.Length];
                await stream.ReadAsync(bytes, 0, bytes.Length);
                stream.Seek(0, SeekOrigin.Begin);

                List<BarcodeResult> result_barcode = await BarcodeScanner.Mobile.Core.Methods.ScanFromImage(bytes);
                // A null list shows a bad-item alert, a non-empty list takes the first barcode and
                // closes, and an empty list shows a not-found alert; in both alert cases the popup
                // stays open.
                if (result_barcode == null) {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.DisplayAlert("Bad item", null, "OK");
                    });
                }
                else if (result_barcode.Count > 0)
                {
                    result = result_barcode.FirstOrDefault().DisplayValue;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Waits 300 ms before closing the popups.
                        await Task.Delay(300);
                        await PopupNavigation.Instance.PopAllAsync();
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.DisplayAlert("Result", "No barcode found!", "OK");
                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                });
            }
        }

        void SwitchCameraButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Each click flips between the back and front cameras.
            Camera.CameraFacing = Camera.CameraFacing ==
            CameraFacing.Back ? CameraFacing.Front : CameraFacing.Back;
        }

        void CameraView_OnDetected(System.Object sender, BarcodeScanner.Mobile.Core.OnDetectedEventArg e)
        {
            // Detection can fire many times in a row; only the first one sets result and schedules
            // the close.
            if (_detected) { return; }
            _detected = true;
            var result_barcode = e.BarcodeResults;
            result = result_barcode.FirstOrDefault().DisplayValue;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(300);
                await PopupNavigation.Instance.PopAllAsync();
            });
        }
    }
}
