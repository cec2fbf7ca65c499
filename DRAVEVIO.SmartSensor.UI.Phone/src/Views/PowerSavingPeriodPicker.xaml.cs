/*
 * Lets the user pick a whole-hour start time and duration for a bound PowerSavingPeriod, and keeps
 * two dropdowns and that period in sync in both directions. Setting Period subscribes to the
 * period's PropertyChanged and moves the dropdown selections to match. Choosing a dropdown item
 * writes the hour back into the period and raises PeriodChanged. Duration indices are offset by
 * the minimum duration, so index 0 stands for the minimum number of hours.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PowerSavingPeriodPicker
    {
        private const int DefaultMinDurationInHours = 0;
        private const int DefaultMaxDurationInHours = 24;

        /// <summary>
        /// Resolved once when the type is first used; it supplies the short hours text for the
        /// duration items.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public static readonly BindableProperty PeriodProperty = BindableProperty.Create(
            "Period",
            typeof(PowerSavingPeriod),
            typeof(PowerSavingPeriodPicker),
            null,
            BindingMode.OneWay,
            null,
            OnPeriodChanged);

        /// <summary>
        /// Offset between a duration dropdown index and its hours. The maximum is not stored
        /// because only the item count depends on it.
        /// </summary>
        private readonly int _minDurationInHours;

        #region constructor

        public PowerSavingPeriodPicker()
            : this(DefaultMinDurationInHours, DefaultMaxDurationInHours)
        {
        }

        public PowerSavingPeriodPicker(int minDurationInHours, int maxDurationInHours)
        {
            // Both bounds must lie in 0..24 with min ≤ max. If min equals max, the duration
            // dropdown has a single item.
            if (minDurationInHours < DefaultMinDurationInHours ||
                minDurationInHours > DefaultMaxDurationInHours)
            {
                throw new ArgumentOutOfRangeException("minDurationInHours");
            }

            if (maxDurationInHours < minDurationInHours ||
                maxDurationInHours > DefaultMaxDurationInHours)
            {
                throw new ArgumentOutOfRangeException("maxDurationInHours");
            }

            _minDurationInHours = minDurationInHours;

            // InitializeComponent creates the dropdowns and labels that InitPickers fills, so it
            // has to run first.
            InitializeComponent();
            InitPickers(maxDurationInHours);
        }

        #endregion constructor

        #region events

        public event EventHandler PeriodChanged;

        /// <summary>
        /// IsEnabled has no callback of its own here, so this override watches for its property
        /// name and mirrors the value onto the child controls.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                OnIsEnabledChanged();
            }
        }

        private void OnIsEnabledChanged()
        {
            startTimeDropdown.IsEnabled = IsEnabled;
            durationDropdown.IsEnabled = IsEnabled;
            startTimeLabel.Opacity = IsEnabled ? 1 : 0.5;
            durationLabel.Opacity = IsEnabled ? 1 : 0.5;
        }

        private void OnSelectedStartHourChanged(object sender, EventArgs e)
        {
            // Start-time items are one per hour from 0, so the selected index is the hour; index 7
            // gives a seven-hour TimeSpan.
            Period.StartTime = TimeSpan.FromHours(startTimeDropdown.SelectedIndex);
            if (PeriodChanged != null) PeriodChanged(this, EventArgs.Empty);
        }

        private void OnSelectedDurationChanged(object sender, EventArgs e)
        {
            Period.Duration = ToTimeSpan(durationDropdown.SelectedIndex);
            if (PeriodChanged != null) PeriodChanged(this, EventArgs.Empty);
        }

        private static void OnPeriodChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (PowerSavingPeriodPicker) bindable;

            var oldPeriod = oldValue as PowerSavingPeriod;
            if (oldPeriod != null)
            {
                // Unsubscribing stops a replaced period from still moving this picker's
                // selections.
                oldPeriod.PropertyChanged -= picker.OnPeriodPropertyChanged;
            }

            var newPeriod = newValue as PowerSavingPeriod;
            if (newPeriod != null)
            {
                newPeriod.PropertyChanged += picker.OnPeriodPropertyChanged;
                // The cast truncates, so a start time of 7.5 hours selects index 7.
                picker.startTimeDropdown.SelectedIndex = (int) newPeriod.StartTime.TotalHours;
                picker.durationDropdown.SelectedIndex = picker.ToDurationDropdownIndex(newPeriod.Duration);
            }
        }

        private void OnPeriodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StartTime")
            {
                startTimeDropdown.SelectedIndex = (int) Period.StartTime.TotalHours;
            }
            else if (e.PropertyName == "Duration")
            {
                durationDropdown.SelectedIndex = ToDurationDropdownIndex(Period.Duration);
            }
        }

        #endregion events

        #region properties

        public PowerSavingPeriod Period
        {
            get { return GetValue(PeriodProperty) as PowerSavingPeriod; }
            set { SetValue(PeriodProperty, value); }
        }

        #endregion properties

        #region private methods

        private void InitPickers(int maxDurationInHours)
        {
            // Adds 24 items for hours 0 to 23; the upper bound is exclusive here but inclusive for
            // durations.
            for (int i = DefaultMinDurationInHours; i < DefaultMaxDurationInHours; i++)
            {
                startTimeDropdown.Items.Add(DateUtils.ToHourAndMinutesForUI(TimeSpan.FromHours(i)));
            }

            string hoursShort = _localization.GetString("Text_HoursShort");
            // With min 2 and max 8 this adds seven items, for 2 through 8 hours.
            for (int i = _minDurationInHours; i <= maxDurationInHours; i++)
            {
                durationDropdown.Items.Add(String.Format("{0} {1}", i, hoursShort));
            }

            // Applies the initial IsEnabled state, since OnPropertyChanged only reacts to later
            // changes.
            OnIsEnabledChanged();
        }

        private TimeSpan ToTimeSpan(int durationDropdownIndex)
        {
            // With a minimum of 2, index 3 maps to 5 hours.
            return TimeSpan.FromHours(durationDropdownIndex + _minDurationInHours);
        }

        private int ToDurationDropdownIndex(TimeSpan duration)
        {
            // This is the inverse of ToTimeSpan: 5 hours with a minimum of 2 gives index 3, and
            // fractional hours are truncated.
            return (int) duration.TotalHours - _minDurationInHours;
        }

        #endregion private methods
    }
}
