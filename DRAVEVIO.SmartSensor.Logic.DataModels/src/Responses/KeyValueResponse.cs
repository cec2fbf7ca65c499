/*
 * Stores a string key and a string value as entries of the ObservableDictionary base, under the
 * dictionary keys "Key" and "Value".
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using MvvmHelpers;

    public class KeyValueResponse : ObservableDictionary
    {
        public string Key
        {
            get { return Get<string>("Key"); }
            set { Set(value, "Key"); }
        }

        public string Value
        {
            get { return Get<string>("Value"); }
            set { Set(value, "Value"); }
        }
    }
}
