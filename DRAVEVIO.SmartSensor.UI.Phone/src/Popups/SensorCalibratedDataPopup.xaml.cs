/*
 * Shows a sensor's calibrated current in a numeric entry field, then parses the edited text back
 * into the stored SensorCalibratedData. The popup reports Ok or Cancel through PopupClosed before
 * it closes. Create builds the popup and attaches the caller's callback. The constructor fills the
 * field in advance only when the current is non-zero.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SensorCalibratedDataPopup : PopupBase, IPopup
  {
    private readonly SensorCalibratedData _calibratedData;

    public SensorCalibratedDataPopup(SensorCalibratedData calibratedData)
    {
      InitializeComponent();
      _calibratedData = calibratedData;
      DisplayCalibratedCurrent(_calibratedData.MeasuredCurrent);

    }

    #region Magic methods

    protected override void OnAppearing()
    {
      base.OnAppearing();
      calibratedValue.Keyboard = Keyboard.Numeric;
    }

    private void OnOkTapped(object sender, EventArgs e)
    {
      ParseMeasurementInterval();
      
      // The parsed value is stored before this check. A zero entry therefore keeps the popup open,
      // with no Ok result, and still leaves zero in MeasuredCurrent.
      if (_calibratedData.MeasuredCurrent != 0)
      {
        PopupClosed?.Invoke(DialogResult.Ok);
        Close();
      }
    }

    private void OnCancelTapped(object sender, EventArgs e)
    {
      PopupClosed?.Invoke(DialogResult.Cancel);
      Close();
    }

    #endregion  
    #region Helpers

    private void DisplayCalibratedCurrent(float currentValue)
    {
      // Zero is treated as no value, so the entry stays empty rather than showing 0.
      if (currentValue != 0)
      {
        calibratedValue.Text = LocalizeUtils.ToString(currentValue);
      }
    }

    private void ParseMeasurementInterval()
    {
      // Writes into _calibratedData, which the Ok handler reads right after this call.
      _calibratedData.MeasuredCurrent = ParseUtils.ParseFloat(calibratedValue.Text);
    }

    #endregion

    #region Events

    public event DialogClosedEventHandler PopupClosed;

    #endregion

    #region Static methods

    internal static SensorCalibratedDataPopup Create(SensorCalibratedData sensorConfig, DialogClosedEventHandler closedCallback)
    {
      var calibratedDataPopup = new SensorCalibratedDataPopup(sensorConfig);

      // With a null callback, nothing is subscribed and the popup closes without notifying anyone.
      if (closedCallback != null)
      {
        calibratedDataPopup.PopupClosed += closedCallback;
      }

      return calibratedDataPopup;
    }

    #endregion
  }
}
