/*
 * Holds a plant's location and organisation details: postal address parts, organisation, industry
 * name and ID, and coordinates. Each property is stored through the Get and Set methods of
 * ObservableDictionary.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class PlantLocationModel : ObservableDictionary
    {
        public string Address
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string City
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Country
        {
            get { return Get<string>(); }
            set { Set(value); }
        }


        public string ZipCode
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Organization
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Industry
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

       
        /// <summary>
        /// Latitude and longitude are kept as strings, so a caller that needs numeric coordinates
        /// must parse them.
        /// </summary>
        public string LocationLatitude
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string LocationLongitude
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The industry ID is stored apart from the Industry text, and nothing here keeps the two
        /// in step.
        /// </summary>
        public int IndustryTypeID
        {
            get { return Get<int>(); }
            set { Set(value); }
        }
    }
}
