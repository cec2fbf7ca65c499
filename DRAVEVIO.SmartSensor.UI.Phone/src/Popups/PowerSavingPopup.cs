/*
 * Edits a sensor's power-saving schedule, either as one period for every day or as a separate
 * period per weekday. The private constructor converts the incoming config into the bindable
 * DayConfig and WeekConfig, and then SetupUIComponents reads them to fill the daily/weekly
 * dropdown and the weekday strip. The daily/weekly switch only flips IsWeeklyPowerSavingEnabled,
 * so both configs are kept. OK builds a new PowerSavingConfig from whichever one is active, runs
 * the caller's validator and reports the result through OnPopupClosed. Cancel reports a null
 * config and calls Close.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PowerSavingPopup : PopupBase, IPopup
    {
        public const int MinDailyDurationInHours = 1;
        public const int MaxDailyDurationInHours = 20;
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>(DependencyFetchTarget.GlobalInstance);

        public static readonly BindableProperty IsPowerSavingEnabledProperty =
            BindableProperty.Create(nameof(IsPowerSavingEnabled), typeof(bool), typeof(PowerSavingPopup), default(bool), BindingMode.TwoWay);

        public static readonly BindableProperty IsWeeklyPowerSavingEnabledProperty =
            BindableProperty.Create(nameof(IsWeeklyPowerSavingEnabled), typeof(bool), typeof(PowerSavingPopup), default(bool), BindingMode.OneWay);

        public static readonly BindableProperty DayConfigProperty =
            BindableProperty.Create(nameof(DayConfig), typeof(PowerSavingPeriod), typeof(PowerSavingPopup), null, BindingMode.TwoWay);

        public static readonly BindableProperty WeekConfigProperty =
            BindableProperty.Create(nameof(WeekConfig), typeof(PowerSavingWeekConfig), typeof(PowerSavingPopup), null, BindingMode.TwoWay);

        /// <summary>
        /// Supplied by the caller through Create; on OK it returns false with an error message to
        /// keep the popup open.
        /// </summary>
        PowerSavingValidator _validator;
        
        public bool IsPowerSavingEnabled
        {
            get
            {
                return (bool)GetValue(IsPowerSavingEnabledProperty);
            }
            set
            {
                SetValue(IsPowerSavingEnabledProperty, value);
            }
        }

        public bool IsWeeklyPowerSavingEnabled
        {
            get
            {
                return (bool)GetValue(IsWeeklyPowerSavingEnabledProperty);
            }
            set
            {
                SetValue(IsWeeklyPowerSavingEnabledProperty, value);
            }
        }

        public PowerSavingPeriod DayConfig
        {
            get
            {
                return GetValue(DayConfigProperty) as PowerSavingPeriod;
            }
            set
            {
                SetValue(DayConfigProperty, value);
            }
        }

        public PowerSavingWeekConfig WeekConfig
        {
            get
            {
                return GetValue(WeekConfigProperty) as PowerSavingWeekConfig;
            }
            set
            {
                SetValue(WeekConfigProperty, value);
            }
        }

        private PowerSavingPopup(PowerSavingConfig powerSavingConfig, PowerSavingValidator validator)
        {
            this.IsRequired = true;
            this._validator = validator;

            this.InitializeComponent();

            // InitializeData must run first, because SetupUIComponents reads
            // IsWeeklyPowerSavingEnabled and enumerates WeekConfig, which is null until then.
            this.InitializeData(powerSavingConfig);
            this.SetupUIComponents();
        }

        private void InitializeData(PowerSavingConfig powerSavingConfig)
        {
            this.IsPowerSavingEnabled = powerSavingConfig.IsEnabled;
            this.IsWeeklyPowerSavingEnabled = powerSavingConfig.IsWeeklyPowerSavingEnabled;
                        


            // Both branches fill all seven weekdays, so the weekly view has a period for each day
            // whichever mode the config came in.
            PowerSavingWeekConfig weeklyPeriod = new PowerSavingWeekConfig();
            if (this.IsWeeklyPowerSavingEnabled)
            {
                var weekConfig = powerSavingConfig.WeekConfig;
                EnumerableUtils.Foreach(Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>(), (DayOfWeek dayOfWeek) =>
                {
                    // A day that is absent from the stored week, or stored as null, gets a
                    // zero-to-zero period instead.
                    if(weekConfig.ContainsKey(dayOfWeek) && weekConfig[dayOfWeek] != null)
                    {
                        weeklyPeriod[dayOfWeek] = new PowerSavingPeriod(weekConfig[dayOfWeek]);
                    }
                    else
                    {
                        weeklyPeriod[dayOfWeek] = new PowerSavingPeriod(TimeSpan.Zero, TimeSpan.Zero);
                    }
                });
                // In weekly mode the daily editor starts from PowerSavingPeriod.Default rather
                // than from any stored day.
                this.DayConfig = PowerSavingPeriod.Default;
            }
            else
            {
                // In daily mode each weekday gets its own period built from the daily one, so
                // switching to weekly shows the daily times on every day.
                this.DayConfig = new PowerSavingPeriod(powerSavingConfig.DayConfig);
                EnumerableUtils.Foreach(Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>(), (DayOfWeek dayOfWeek) =>
                {
                    weeklyPeriod[dayOfWeek] = new PowerSavingPeriod(this.DayConfig);
                });
            }

            this.WeekConfig = weeklyPeriod;
        }

        private void SetupUIComponents()
        {
            this.dailyWeeklyDropdown.ItemsSource = new List<string> { _localization.GetString("Text_Daily"), _localization.GetString("Text_Weekly") };
            // Index 0 means daily and 1 means weekly, matching the list order above and the check
            // in OnDailyWeeklyOptionChanged.
            this.dailyWeeklyDropdown.SelectedIndex = this.IsWeeklyPowerSavingEnabled ? 1 : 0;
            // Creates one selection item per WeekConfig entry, with Sunday marked as selected at
            // the start. Select is lazy, so the items are built when the view enumerates the
            // source.
            this.weekDayItems.ItemsSource = WeekConfig.Select(p =>
            {
                return new DayOfWeekSelection
                {
                    Day = p.Key,
                    IsSelected = p.Key == DayOfWeek.Sunday
                };
            });
        }

        private void OnDailyWeeklyOptionChanged(object sender, EventArgs e)
        {
            this.IsWeeklyPowerSavingEnabled = this.dailyWeeklyDropdown.SelectedIndex == 1;
        }

        private void OnWeekDayTapped(object sender, EventArgs e)
        {
            DayOfWeekSelection dayOfWeek = (DayOfWeekSelection)((BindableObject)sender).BindingContext;
            // Uses the DayOfWeek number as the carousel index (Sunday is 0 and Saturday is 6, so
            // Tuesday goes to position 2), which relies on the carousel listing the days in that
            // enum order.
            this.weeklyCarousel.Position = (int)(dayOfWeek.Day);
        }

        private async void OnOkTapped(object sender, EventArgs e)
        {
            // Only the active mode's data goes into the result, and the other config is dropped;
            // IsEnabled is then copied from the toggle.
            var powerSavingConfig = this.IsWeeklyPowerSavingEnabled ? new PowerSavingConfig(this.WeekConfig) : new PowerSavingConfig(this.DayConfig);
            powerSavingConfig.IsEnabled = this.IsPowerSavingEnabled;

            string error;
            // On failure the message is shown and the popup stays open for correction.
            if(!_validator.Invoke(powerSavingConfig, out error))
            {
                await PopupManager.Current.ShowMessageAsync(error);
                return;
            }

            // Passes on the validated config; this handler raises the event without calling Close
            // itself.
            this.OnPopupClosed?.Invoke(DialogResult.Ok, powerSavingConfig);
        }

        private void OnCancelTapped(object sender, EventArgs e)
        {
            this.OnPopupClosed?.Invoke(DialogResult.Cancel, null as PowerSavingConfig);
            this.Close();
        }

        public event PowerSavingClosedEventHandler OnPopupClosed;

        internal static PowerSavingPopup Create(PowerSavingConfig powerSavingConfig,
            PowerSavingValidator validator,
            PowerSavingClosedEventHandler closedCallback)
        {
            PowerSavingPopup popup = new PowerSavingPopup(powerSavingConfig, validator);

            if (closedCallback != null)
                popup.OnPopupClosed += closedCallback;

            return popup;
        }
    }

    /// <summary>
    /// Binding context for each weekday item; OnWeekDayTapped reads Day from it to move the
    /// carousel.
    /// </summary>
    internal class DayOfWeekSelection
    {
        public DayOfWeek Day { get; set; }

        public bool IsSelected { get; set; }
    }
}
