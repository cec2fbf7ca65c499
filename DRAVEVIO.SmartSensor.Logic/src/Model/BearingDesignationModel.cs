/*
 * Holds four string parts of a bearing designation. Each part keeps its value in the
 * ObservableDictionary base under its own property name, through Get and Set, so the class
 * declares no fields of its own.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class BearingDesignationModel : ObservableDictionary
    {
        public string BearingType
        {
            get
            {
                // The key comes from nameof, so renaming a property also renames the key its value
                // is stored under, for this and the other three properties.
                return Get<string>(nameof(BearingType));
            }

            set
            {
                Set(value, nameof(BearingType));
            }
        }

        public string Dimension
        {
            get
            {
                return Get<string>(nameof(Dimension));
            }

            set
            {
                Set(value, nameof(Dimension));
            }
        }

        public string Diameter
        {
            get
            {
                return Get<string>(nameof(Diameter));
            }

            set
            {
                Set(value, nameof(Diameter));
            }
        }

        public string Size
        {
            get
            {
                return Get<string>(nameof(Size));
            }

            set
            {
                Set(value, nameof(Size));
            }
        }
    }
}
