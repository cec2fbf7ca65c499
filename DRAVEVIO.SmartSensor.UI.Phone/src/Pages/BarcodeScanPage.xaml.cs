/*
 * Sends an activation code through the view model's "SendActivationCode" command, taken either
 * from a camera barcode scan or from the text entry. The camera scanner runs only while the page
 * is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using WELLATO.XForms.Controls;
using ZXing;
using DRAVEVIO.SmartSensor.UI.Phone.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class BarcodeScanPage : PageBase, IBarcodeScanPage
  {
    public BarcodeScanPage()
      : base(typeof(BarcodeScanViewModel), true)
    {
      InitializeComponent ();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      // Scanning restarts each time the page appears, after the base page setup has run.
      scanner.IsScanning = true;
    }

    protected override void OnDisappearing()
    {
      scanner.IsScanning = false;

      base.OnDisappearing();
    }

    private void OnScanResult(Result result)
    {
      // Scanning and analysis stop before the code is sent, so later frames are not read.
      scanner.IsScanning = false;
      scanner.IsAnalyzing = false;
      this.ViewModel.Commands["SendActivationCode"].Execute(result.Text);
    }

    private void OnSendTapped(object sender, EventArgs e)
    {
      this.ViewModel.Commands["SendActivationCode"].Execute(activationCodeEntry.Text);
    }

    private void OnTorched(object sender, EventArgs e)
    {
      if (sender is SelectableControl)
      {
        // A null selection state counts as off, so the torch goes dark.
        scanner.IsTorchOn = (sender as SelectableControl).IsSelected.GetValueOrDefault(false);
      }
    }
  }
}
