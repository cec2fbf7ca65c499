/*
 * Holds one measurement unit setting: its ID and name, the metric and imperial unit labels, and a
 * flag telling whether imperial is selected. Each value is stored through the Get and Set methods
 * of ObservableDictionary.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class SettingsItemModel : ObservableDictionary
    {
		public int MeasurementUnitID 
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        public string MeasurementUnitName 
        {
            get { return Get<string>(); }
            set { Set(value); }
        }


        public string MeasurementUnitMetric 
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string MeasurementUnitImperial 
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool IsImperialSelected 
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
    }
}
