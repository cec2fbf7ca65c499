/*
 * Describes one sensor property: its key, display name, value, visibility, data type and sequence
 * position. Every member is stored through the inherited Get and Set under its own name via
 * nameof, so renaming a member renames its key. The value is always held as a string, whatever
 * PropertyDataType holds.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SensorPropertyValueResponse : ObservableDictionary
	{
        public string PropertyKey {
	        get => Get<string>(nameof(PropertyKey));
			set => Set(value, nameof(PropertyKey));
		}

        public string PropertyName {
	        get => Get<string>(nameof(PropertyName));
			set => Set(value, nameof(PropertyName));
		}

        public string PropertyValue {
	        get => Get<string>(nameof(PropertyValue));
			set => Set(value, nameof(PropertyValue));
		}

		public bool PropertyIsVisible {
			get => Get<bool>(nameof(PropertyIsVisible));
			set => Set(value, nameof(PropertyIsVisible));
		}

        public string PropertyDataType {
	        get => Get<string>(nameof(PropertyDataType));
			set => Set(value, nameof(PropertyDataType));
		}

        public int PropertyKeySequenceNo {
	        get => Get<int>(nameof(PropertyKeySequenceNo));
			set => Set(value, nameof(PropertyKeySequenceNo));
		}
	}
}
