/*
 * Lets the user pick a sensor's measurement interval in a popup with an hour picker and a minute
 * picker, held between 5 minutes and 12 hours. The constructor fills both pickers and selects the
 * config's current interval, and Create can attach a close callback before the popup is shown.
 * Changing the hour reshapes the minute list so 00:00 and anything past 12:00 cannot be picked. OK
 * writes the selection into the same SensorConfigData object the caller passed in, then raises
 * PopupClosed with Ok and closes. Cancel raises Cancel and leaves the config unchanged.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorConfigPopup : PopupBase, IPopup
    {
        /// <summary>
        /// These strings are compared with picker items, so they must match the two-digit text that
        /// ToDisplay produces.
        /// </summary>
        private const string MinimumMinutesString = "00";
        private const string MinimumHoursString = "00";
        private const string MaximumHoursString = "12";

        private static readonly TimeSpan MinMeasurementInterval = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan MaxMeasurementInterval = TimeSpan.FromHours(12);

        private readonly SensorConfigData _sensorConfig;
        /// <summary>
        /// Re-entry guard: while set, further calls return at once, so this handler's own edits to
        /// the minute picker are not processed twice.
        /// </summary>
        private bool _intervalChangeProcessing;

        public SensorConfigPopup(SensorConfigData sensorConfig)
        {
            InitializeComponent();

            _sensorConfig = sensorConfig;

            DisplayMeasurementInterval(_sensorConfig.MeasurementInterval);
        }

        #region IPopup

        public event DialogClosedEventHandler PopupClosed;

        internal static SensorConfigPopup Create(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback)
        {
            var popup = new SensorConfigPopup(sensorConfig);

            if (closedCallback != null)
            {
                popup.PopupClosed += closedCallback;
            }
            return popup;
        }
        #endregion

        private void OnOkTapped(object sender, EventArgs e)
        {
            ParseMeasurementInterval();

            // The interval is written before PopupClosed fires, so a callback that sees Ok can
            // read the new value from its config object.
            PopupClosed?.Invoke(DialogResult.Ok);
            Close();
        }

        private void OnCancelTapped(object sender, EventArgs e)
        {
            PopupClosed?.Invoke(DialogResult.Cancel);
            Close();
        }

        private void OnMeasurementIntervalChanged(object sender, EventArgs e)
        {
            if (_intervalChangeProcessing) return;

            _intervalChangeProcessing = true;

            if (measurementIntervalHours.Items.Any() && measurementIntervalMinutes.Items.Any())
            {
                var hours = measurementIntervalHours.SelectedItem.ToString();

                // At 12 hours, minutes are forced to 00 and locked, so 12:05 to 12:55 cannot be
                // chosen.
                if (hours == MaximumHoursString)
                {
                    measurementIntervalMinutes.IsEnabled = false;
                    AddMinimumMinuteItem();
                    measurementIntervalMinutes.SelectedIndex = 0;
                }
                else
                {
                    measurementIntervalMinutes.IsEnabled = true;

                    // At 0 hours, 00 is removed from the minute list, so the shortest choice is
                    // 00:05. Any other hour puts it back.
                    if (hours == MinimumHoursString)
                    {
                        RemoveMinimumMinuteItem();
                    }
                    else
                    {
                        AddMinimumMinuteItem();
                    }
                }
            }

            _intervalChangeProcessing = false;
        }

        private void AddMinimumMinuteItem()
        {
            if (measurementIntervalMinutes.Items.FirstOrDefault() != MinimumMinutesString)
            {
                var selectedMinute = measurementIntervalMinutes.SelectedIndex;

                measurementIntervalMinutes.Items.Insert(0, MinimumMinutesString);

                // After the insert, shifting the index by one keeps the same minute selected. For
                // example, 10 moves from index 1 to index 2.
                if (selectedMinute < (measurementIntervalMinutes.Items.Count - 1))
                {
                    measurementIntervalMinutes.SelectedIndex = ++selectedMinute;
                }
            }
        }

        private void RemoveMinimumMinuteItem()
        {
            if (measurementIntervalMinutes.Items.FirstOrDefault() == MinimumMinutesString)
            {
                var selectedMinute = measurementIntervalMinutes.SelectedIndex;

                measurementIntervalMinutes.Items.RemoveAt(0);

                // Moving the index down by one keeps the same minute selected after the first item
                // is removed. An index of 0 is left as it is.
                if (selectedMinute > 0)
                {
                    measurementIntervalMinutes.SelectedIndex = --selectedMinute;
                }
            }
        }

        private void DisplayMeasurementInterval(TimeSpan measurementInterval)
        {
            for (var i = 0; i <= 12; i++)
            {
                measurementIntervalHours.Items.Add(ToDisplay(i));
            }

            for (var i = 0; i < 60; i += 5)
            {
                measurementIntervalMinutes.Items.Add(ToDisplay(i));
            }

            if (measurementInterval < MinMeasurementInterval)
            {
                measurementInterval = MinMeasurementInterval;
            }
            else if (measurementInterval > MaxMeasurementInterval)
            {
                measurementInterval = MaxMeasurementInterval;
            }

            // Rounds to the nearest 5 minutes. For example, 93 minutes gives 18.6, which rounds to
            // 19 and then becomes 95, shown as 01 and 35. Math.Round rounds halves to even, so
            // 12.5 minutes gives 2.5, then 2, then 10 minutes.
            measurementInterval = TimeSpan.FromMinutes(Math.Round(measurementInterval.TotalMinutes / 5) * 5);

            measurementIntervalHours.SelectedItem = ToDisplay(measurementInterval.Hours);
            var minutes = (int) Math.Round((double) measurementInterval.Minutes/5, 0)*5; // Round to nearest multiple of 5
            measurementIntervalMinutes.SelectedItem = ToDisplay(minutes);
        }

        private void ParseMeasurementInterval()
        {
            // The hour and minute strings come from ToDisplay, so each one parses back to the
            // number it was built from.
            var hours = ParseUtils.ParseInt(measurementIntervalHours.SelectedItem.ToString());
            var minutes = ParseUtils.ParseInt(measurementIntervalMinutes.SelectedItem.ToString());

            _sensorConfig.MeasurementInterval = new TimeSpan(hours, minutes, 0);
        }

        private string ToDisplay(int value)
        {
            // The "00" format zero-pads to two digits, so 5 becomes "05" and 12 stays "12".
            return value.ToString("00");
        }
    }
}
