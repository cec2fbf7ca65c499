/*
 * Holds one asset's data for a dashboard: an asset type, a serial number and description kept as
 * observable dictionary entries, and two lists of data fields split into mandatory and optional
 * values.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;


namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public class DashboardAssetDataSource : ObservableDictionary
    {
        /// <summary>
        /// Plain auto-property, so unlike SerialNumber and Description it is not stored through the
        /// base class Get/Set.
        /// </summary>
        public string AssetType { set; get; }

        public string SerialNumber
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
	    public string Description
	    {
		    get { return Get<string>(); }
		    set { Set(value); }
	    }



        public ObservableCollection<DashboardDataField> MandatoryValues { private set; get; }

        public ObservableCollection<DashboardDataField> OptionalValues { private set; get; }

        public DashboardAssetDataSource()
            : base()
        {
            // Both lists are created here and their setters are private, so callers fill or clear
            // these instances instead of replacing them.
            MandatoryValues = new ObservableCollection<DashboardDataField>();
            OptionalValues = new ObservableCollection<DashboardDataField>();
        }
    }
}
