// Stand-in for BarcodeScanner.Mobile.XamarinForms (not served): the camera preview that reports the
// barcodes it sees (POPUP/ScannerPage.xaml). There is no camera here: the device stand-in's
// `camera TEXT` command calls Detect(TEXT), which raises OnDetected with that one code.
// The settings are held as the page sets them; they change nothing without a camera.
// The camera permission is the device's: Methods.CameraPermissionGranted, which the device stand-in or
// a test may set, answers AskForRequiredPermission (default true: the terminal's user allowed it).
using System;
using System.Collections.Generic;
using BarcodeScanner.Mobile.Core;
using Xamarin.Forms;

namespace BarcodeScanner.Mobile.XamarinForms
{
    public enum CaptureQuality { Lowest, Low, Medium, High, Highest }

    public class CameraView : View
    {
        public event EventHandler<OnDetectedEventArg> OnDetected;

        public bool TorchOn { get; set; }
        public CameraFacing CameraFacing { get; set; } = CameraFacing.Back;
        public CaptureQuality CaptureQuality { get; set; } = CaptureQuality.Medium;
        public bool VibrationOnDetected { get; set; } = true;
        public int ScanInterval { get; set; } = 500;

        // The camera sees a code whose value is `text`.
        public void Detect(string text) =>
            OnDetected?.Invoke(this, new OnDetectedEventArg { BarcodeResults = new List<BarcodeResult> { new BarcodeResult { DisplayValue = text } } });
    }

    // The camera permission is the device's: the device stand-in or a test sets CameraPermissionGranted
    // (default true, as on a terminal whose user allowed the camera).
    public static class Methods
    {
        public static bool CameraPermissionGranted { get; set; } = true;
        public static System.Threading.Tasks.Task<bool> AskForRequiredPermission() => System.Threading.Tasks.Task.FromResult(CameraPermissionGranted);
        public static void SetSupportBarcodeFormat(BarcodeFormats formats) => BarcodeScanner.Mobile.Core.Methods.SupportedFormats = formats;
    }
}

// POPUP/ScannerPage.xaml.cs imports both BarcodeScanner.Mobile.XamarinForms and BarcodeScanner.Mobile.Core
// and calls an unqualified `Methods.SetSupportBarcodeFormat(..)`, while other lines name
// BarcodeScanner.Mobile.XamarinForms.Methods and BarcodeScanner.Mobile.Core.Methods in full. Both types
// must exist, so the unqualified name would be ambiguous; C# looks in the enclosing namespaces, up to
// the global one, before the imported ones, so this global-namespace Methods is the one found (also by
// ClsModule's unqualified Methods.AskForRequiredPermission()). It hands on to the camera's Methods.
public static class Methods
{
    public static System.Threading.Tasks.Task<bool> AskForRequiredPermission() => BarcodeScanner.Mobile.XamarinForms.Methods.AskForRequiredPermission();
    public static void SetSupportBarcodeFormat(BarcodeScanner.Mobile.Core.BarcodeFormats formats) => BarcodeScanner.Mobile.XamarinForms.Methods.SetSupportBarcodeFormat(formats);
}
