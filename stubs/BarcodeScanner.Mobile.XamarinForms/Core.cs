// Stand-in for BarcodeScanner.Mobile.Core (not served): barcode results and reading the codes in a
// picture (POPUP/ScannerPage.xaml.cs, gallery button). The picture is decoded by StbImageSharp (PNG,
// JPEG, BMP, GIF, ...) and its codes read by ZXing.Net, both fully managed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using StbImageSharp;
using ZXing;
using ZXing.Common;

namespace BarcodeScanner.Mobile.Core
{
    [Flags]
    public enum BarcodeFormats
    {
        Code128 = 1, Code39 = 2, Code93 = 4, CodaBar = 8, DataMatrix = 16, Ean13 = 32, Ean8 = 64, Itf = 128,
        QRCode = 256, Upca = 512, Upce = 1024, Pdf417 = 2048, Aztec = 4096,
        All = 8191
    }

    public enum CameraFacing { Back, Front }

    public class BarcodeResult
    {
        public string DisplayValue { get; set; }
    }

    public class OnDetectedEventArg : EventArgs
    {
        public List<BarcodeResult> BarcodeResults { get; set; }
    }

    public static class Methods
    {
        internal static BarcodeFormats SupportedFormats { get; set; } = BarcodeFormats.All;

        static readonly (BarcodeFormats, BarcodeFormat)[] FormatMap =
        {
            (BarcodeFormats.Code128, BarcodeFormat.CODE_128), (BarcodeFormats.Code39, BarcodeFormat.CODE_39),
            (BarcodeFormats.Code93, BarcodeFormat.CODE_93), (BarcodeFormats.CodaBar, BarcodeFormat.CODABAR),
            (BarcodeFormats.DataMatrix, BarcodeFormat.DATA_MATRIX), (BarcodeFormats.Ean13, BarcodeFormat.EAN_13),
            (BarcodeFormats.Ean8, BarcodeFormat.EAN_8), (BarcodeFormats.Itf, BarcodeFormat.ITF),
            (BarcodeFormats.QRCode, BarcodeFormat.QR_CODE), (BarcodeFormats.Upca, BarcodeFormat.UPC_A),
            (BarcodeFormats.Upce, BarcodeFormat.UPC_E), (BarcodeFormats.Pdf417, BarcodeFormat.PDF_417),
            (BarcodeFormats.Aztec, BarcodeFormat.AZTEC),
        };

        // The codes in an image file's bytes: null when the bytes are no readable image, an empty
        // list when the image holds no code of the supported formats.
        public static Task<List<BarcodeResult>> ScanFromImage(byte[] image) => Task.Run(() =>
        {
            ImageResult picture;
            try { picture = ImageResult.FromMemory(image, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return null; }
            if (picture?.Data == null) return null;

            var formats = SupportedFormats;
            var reader = new BarcodeReaderGeneric
            {
                AutoRotate = true,
                Options = new DecodingOptions
                {
                    TryHarder = true,
                    PossibleFormats = FormatMap.Where(f => (formats & f.Item1) != 0).Select(f => f.Item2).ToList(),
                },
            };
            var source = new RGBLuminanceSource(picture.Data, picture.Width, picture.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
            var found = reader.DecodeMultiple(source);
            return found == null
                ? new List<BarcodeResult>()
                : found.Select(r => new BarcodeResult { DisplayValue = r.Text }).ToList();
        });
    }
}
