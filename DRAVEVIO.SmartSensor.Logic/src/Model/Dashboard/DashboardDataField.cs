/*
 * Describes one value shown on an asset dashboard: its name, raw value, unit, display format,
 * optional calibration, quality, health status, nameplate data type, extra detail and sequence
 * number. Each property is stored through the Get and Set methods of the ObservableDictionary base
 * rather than in fields of its own.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;


namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public class DashboardDataField : ObservableDictionary
    {
        public string Name
        {
            get { return Get<string>() ; }
            set { Set(value); }
        }

        /// <summary>
        /// Value and Detail are typed as object, so readers must cast them back to whatever type
        /// the producer stored.
        /// </summary>
        public object Value
        {
            get { return Get<object>() ; }
            set { Set(value); }
        }

        public string Metric
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Format
        {
            get { return Get<string>(); }
            set { Set(value); }
        }


        /// <summary>
        /// Nullable, so a field can state that it has no calibration instead of holding 0.
        /// </summary>
        public double? Calibration
        {
            get { return Get<double?>(); }
            set { Set(value); }
        }


        public QualityIndex QualityFlag
        {
            get { return Get<QualityIndex>(); }
            set { Set(value); }
        }

        public AssetHealthStatus Status
        {
            get { return Get<AssetHealthStatus>(); }
            set { Set(value); }
        }

        public NameplateDataType DataType
        {
            get { return Get<NameplateDataType>(); }
            set { Set(value); }
        }        

        public object Detail
        {
            get { return Get<object>(); }
            set { Set(value); }
        }

		public int SequenceNo
		{
			get { return Get<int>(); }
			set { Set(value); }
		}
	}
}
