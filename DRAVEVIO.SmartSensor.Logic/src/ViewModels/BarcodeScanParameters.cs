/*
 * Carries scan-page options in and the entered code back out, plus an optional completion
 * callback.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class BarcodeScanParameters
    {
        public bool IsEnterQRCodeEnabled { get; set; }
        public string QRCode { get; set; }
        public string Title { get; set; }
        public Action<string> ScanEndAction { get; set; }
    }
}
