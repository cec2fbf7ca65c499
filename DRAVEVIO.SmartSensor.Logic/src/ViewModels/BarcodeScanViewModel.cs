/*
 * Drives a page where a code is scanned or typed. OnCreate copies the title and manual-entry flag
 * from BarcodeScanParameters. Sending a code waits until those parameters exist, rejects an empty
 * code, and stores the uppercased code back into the same parameters object. It then either
 * invokes ScanEndAction or, when none is given, navigates back.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class BarcodeScanViewModel : PageBaseViewModel
    {
        private BarcodeScanParameters _barcodeScanParameters;

        public BarcodeScanViewModel()
        {
            Commands["SendActivationCode"] = new Command<string>(this.CmdSendActivationCode);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            this._barcodeScanParameters = navigationData as BarcodeScanParameters;
            if (this._barcodeScanParameters != null)
            {
                this.IsEnterQRCodeEnabled = this._barcodeScanParameters.IsEnterQRCodeEnabled;
                this.Title = this._barcodeScanParameters.Title;
            }
        }

        private async void CmdSendActivationCode(string code)
        {
            // The command can fire before OnCreate stores the parameters; this polls every 100 ms
            // for as long as they are null.
            await this.WaitForInitializationAsync();

            if (string.IsNullOrEmpty(code))
            {
                await Popup.ShowMessageAsync(Localization.GetString("Error_ActivationCodeEmpty"));
                return;
            }

            // For example, "ab12" becomes "AB12"; the code is written into the shared parameters
            // object, where the caller can read it.
            this._barcodeScanParameters.QRCode = code.ToUpperInvariant();

            // When a callback is present, this page does not navigate back by itself.
            if (this._barcodeScanParameters.ScanEndAction != null)
            {
                this._barcodeScanParameters.ScanEndAction(_barcodeScanParameters.QRCode);
            }
            else
            {
                await Navigation.GoBackAsync();
            }
        }

        private async Task WaitForInitializationAsync()
        {
            while (this._barcodeScanParameters == null)
            {
                await Task.Delay(100);
            }
        }

        public bool IsEnterQRCodeEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public string Title
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string QRCode
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
