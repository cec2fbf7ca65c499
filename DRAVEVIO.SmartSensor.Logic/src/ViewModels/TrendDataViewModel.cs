/*
 * Shows trend charts for up to two measurement types of an asset over a time period. OnCreate
 * takes the asset, creates MeasurementUnitUtils, builds the menu from the asset's measurements,
 * picks two default types, sets a default period from midnight seven days ago to now, and
 * downloads. Changing the selected types or the period downloads again. DownloadData fetches
 * values for both selected type IDs in one request, and the success handler splits the response
 * into two DataPoint series, converting units and rounding to each type's precision. The menu
 * hides the types currently selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class TrendDataViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Negative because it is added to today's date: the default period starts at midnight
        /// seven days before today.
        /// </summary>
        private const int InitialDayRange = -7;

        private AssetExtendedResponse _asset;
        private TimePeriod _timePeriod;
        /// <summary>
        /// Created in OnCreate before the menu is built, since unit symbols and conversions depend
        /// on it.
        /// </summary>
        private MeasurementUnitUtils _measurementUnitUtils;

        public ObservableCollection<IMenuItemModel> MeasurementTypes
        {
            get { return Get<ObservableCollection<IMenuItemModel>>(); }
            set { Set(value); }
        }

        public ObservableCollection<DataPoint> HistoricalDataFirst
        {
            get { return Get<ObservableCollection<DataPoint>>(); }
            set { Set(value); }
        }

        public ObservableCollection<DataPoint> HistoricalDataSecond
        {
            get { return Get<ObservableCollection<DataPoint>>(); }
            set { Set(value); }
        }

        public string SelectedTypeFirst
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SelectedUnitFirst
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SelectedTypeSecond
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SelectedUnitSecond
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string LocalDateFormat
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public TrendDataViewModel()
        {
            // Exposes the current culture's short date pattern for formatting dates.
            LocalDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            Commands["UpdateTrendPeriod"] = new Command<TimePeriod>(CmdUpdateTrendPeriod);
            Commands["SelectMeasurementType"] = new Command(CmdMeasurementTypeSelected);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _asset = navigationData as AssetExtendedResponse;
            // Awaited before InitializeMeasurmentsMenu, which looks up unit symbols through this
            // object.
            _measurementUnitUtils = await MeasurementUnitUtils.CreateAsync();

            InitializeMeasurmentsMenu();

            SetupTimePeriod();

            DownloadData();
        }

        private void CmdMeasurementTypeSelected()
        {
            // Reads the SelectedTypeFirst and SelectedTypeSecond values already in place,
            // refreshes menu visibility and units, then requests data for the new pair.
            UpdateMeasurmentMenu();
            DownloadData();
        }

        private void CmdUpdateTrendPeriod(TimePeriod period)
        {
            _timePeriod = period;
            DownloadData();
        }

        private async void DownloadData()
        {
            await Popup.ShowProgressAsync();

            // One request carries both selected type IDs as a comma-separated string plus the
            // period's start and end dates.
            await ApiInvoker.InvokeAsync(MeasurementApi.GetMeasurementsValue(_asset.AssetID, GetMeasurementIdsForApi(), _timePeriod.StartDate, _timePeriod.EndDate)
                .OnSucces((response) => OnDownloadTrendDataSuccess(response))
                .OnFailure((apiError) => OnDownloadTrendDataFail(apiError))
            );

            await Popup.HideProgressAsync();
        }

        private void OnDownloadTrendDataSuccess(List<MeasurementsResponse> measurementsResponses)
        {
            // Both series are built from the same response list, each picking out its own type by
            // label.
            HistoricalDataFirst = CreateDataPoints(measurementsResponses, SelectedTypeFirst);
            HistoricalDataSecond = CreateDataPoints(measurementsResponses, SelectedTypeSecond);
        }

        private void OnDownloadTrendDataFail(ApiError error)
        {
            // An invalid subscription shows a message whose closing navigates back; other errors
            // leave the page open.
            if (error.ErrorCode == ApiErrorCode.InvalidSubscription)
            {
                Popup.ShowMessageAsync(Localization.GetString("Title_TrendData"),
                    Localization.GetString("Text_InvalidSubscription"),
                    confirmText: Localization.GetString("Button_OK"),
                    closedCallback: r => Navigation.GoBackAsync());
            }
            else
            {
                Popup.ShowMessageAsync(Localization.GetString("Error_MeasurementsDownload"));
            }
        }


        private ObservableCollection<DataPoint> CreateDataPoints(List<MeasurementsResponse> measurementsResponses, string measurementName)
        {
            var dataPoints = new ObservableCollection<DataPoint>();

            // The label is mapped back to a type ID through the menu; an unknown or null label
            // yields an empty series.
            var measurementId = MeasurementTypes.FirstOrDefault(p => p.Label == measurementName)?.Id;
            if (measurementId != null)
            {
                var measurements = measurementsResponses?.FirstOrDefault(p => p.MeasurementTypeID == measurementId);

                var measurementValues = measurements?.Measurements?.OrderBy(o => o.MeasurementCreated);

                var measurementPrecision = measurements?.MeasurementTypePrecision;

                // No entry for the type in the response, or no measurements in it, also yields an
                // empty series.
                if (measurementValues != null)
                {
                    foreach (var item in measurementValues)
                    {
                        // Values without a creation time are skipped, since each point needs a
                        // date.
                        if (item.MeasurementCreated != null)
                        {
                            int? measurementUnitGroupID = GetMeasurementUnitGroupID(measurementName);

                            // Each value is converted from USCS to the standard of the unit shown
                            // (GetMeasurementUnit) using the unit group of its measurement type.
                            // The calibration offset is added after conversion, so the offset is
                            // treated as an amount in that unit.
                            var value = ParseUtils.ParseDouble(
                                            _measurementUnitUtils.GetConvertedValue(
                                                item?.MeasurementValue?.ToString(),
                                                unitGroupID: measurementUnitGroupID,
                                                sourceStandard: MeasurementUnitStandard.Imperial,
                                                targetStandard: _measurementUnitUtils.GetUnitStandard(measurementUnitGroupID, GetMeasurementUnit(measurementName))))
                                            + ParseUtils.ParseDouble(item.MeasurementCalibration?.ToString());

                            // Example: with precision 1, a value of 2.25 becomes 2.3 and -2.25
                            // becomes -2.3, because midpoints round away from zero.
                            value = Math.Round(value, measurementPrecision.Value, MidpointRounding.AwayFromZero);

                            dataPoints.Add(new DataPoint(value, item.MeasurementCreated.Value));
                        }
                    }
                }

            }

            return dataPoints;
        }

        private void InitializeMeasurmentsMenu()
        {
            CreateMeasurementsMenu();
            // The first menu entry goes to the second chart and the second entry to the first
            // chart; with a single measurement, SelectedTypeFirst stays null and its chart stays
            // empty.
            SelectedTypeSecond = MeasurementTypes.ElementAtOrDefault(0)?.Label;
            SelectedTypeFirst = MeasurementTypes.ElementAtOrDefault(1)?.Label;
            UpdateMeasurmentMenu();
        }

        private void CreateMeasurementsMenu()
        {
            MeasurementTypes = new ObservableCollection<IMenuItemModel>();
            if (_asset.Measurements != null)
            {
                foreach (var measurement in _asset.Measurements)
                {
                    // The localized text for the type code is used as the label, falling back to
                    // MeasurementTypeName when the lookup returns null.
                    MeasurementTypes.Add(new MenuItemModel(Localization.GetString(measurement.MeasurementTypeCode) ?? measurement.MeasurementTypeName, measurement.MeasurementTypeID, MenuItemType.Item));
                }
            }
        }

        private void UpdateMeasurmentMenu()
        {
            // Types already shown in either chart are hidden, so only the remaining ones can be
            // chosen.
            MeasurementTypes.Foreach(p => p.IsVisible = p.Label != SelectedTypeFirst && p.Label != SelectedTypeSecond);

            SelectedUnitFirst = GetMeasurementUnit(SelectedTypeFirst);
            SelectedUnitSecond = GetMeasurementUnit(SelectedTypeSecond);
        }

        private int? GetMeasurementUnitGroupID(string measurementName)
        {
            var measurementId = MeasurementTypes.FirstOrDefault(p => p.Label == measurementName)?.Id;
            // Label is mapped to type ID and then to the asset's measurement of that ID; the
            // result is null when either step finds nothing.
            return _asset.Measurements?.FirstOrDefault(p => p.MeasurementTypeID == measurementId)?.MeasurementTypeUnitGroupID;
        }

        private string GetMeasurementUnit(string measurementName)
        {
            var measurementUnitGroupID = GetMeasurementUnitGroupID(measurementName);
            return _measurementUnitUtils.GetUnitSymbol(measurementUnitGroupID);
        }


        private void SetupTimePeriod()
        {
            // EndDate is the current time while StartDate is midnight, so the default period
            // covers seven full days plus today so far.
            _timePeriod = new TimePeriod
            {
                EndDate = DateTime.Now,
                StartDate = DateTime.Now.Date.AddDays(InitialDayRange)
            };
        }

        private string GetMeasurementIdsForApi()
        {
            // Only the two selected labels match; IDs follow the menu order, not the first/second
            // order, e.g. IDs 3 and 7 give "3,7".
            var typeForApi = MeasurementTypes.Where(p => p.Label == SelectedTypeFirst || p.Label == SelectedTypeSecond)
                .Select(p => p.Id.ToString());

            return string.Join(",", typeForApi);
        }
    }

    public class TimePeriod
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// Stores Value and CreatedOn through ObservableDictionary's Get and Set, like the view models'
    /// properties.
    /// </summary>
    public class DataPoint : ObservableDictionary
    {
        public DataPoint(double value, DateTime date)
        {
            Value = value;
            CreatedOn = date;
        }

        public double Value
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public DateTime CreatedOn
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }
    }
}
