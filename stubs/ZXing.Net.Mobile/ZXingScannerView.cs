// Stand-in for the ZXing.Net.Mobile package: the camera view that scans barcodes. This machine has
// no camera: while the view scans and analyses, it reports one result, whose text is the
// environment variable DRAVEVIO_SCANNER_TEXT or else the barcode that ZXing.Net decodes from the
// picture file named by DRAVEVIO_SCANNER_PICTURE (read with SkiaSharp); with neither, or with no
// barcode in the picture, nothing is scanned. The torch is held and lights nothing.
using System;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, propertyChanged: (b, o, n) => ((ZXingScannerView)b).ScanAsync());

        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true, propertyChanged: (b, o, n) => ((ZXingScannerView)b).ScanAsync());

        public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        private async void ScanAsync()
        {
            if (!IsScanning || !IsAnalyzing)
            {
                return;
            }
            var result = await Task.Run(Scan);
            if (result != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (IsScanning && IsAnalyzing)
                    {
                        OnScanResult?.Invoke(result);
                    }
                });
            }
        }

        private static Result Scan()
        {
            var text = Environment.GetEnvironmentVariable("DRAVEVIO_SCANNER_TEXT");
            if (!string.IsNullOrEmpty(text))
            {
                return new Result(text, null, null, BarcodeFormat.QR_CODE);
            }
            var picture = Environment.GetEnvironmentVariable("DRAVEVIO_SCANNER_PICTURE");
            if (string.IsNullOrEmpty(picture))
            {
                return null;
            }
            using (var decoded = SKBitmap.Decode(picture))
            using (var bitmap = decoded?.Copy(SKColorType.Bgra8888))
            {
                return bitmap == null ? null : new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(bitmap.Bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32));
            }
        }
    }
}
