/*
 * Collects a new plant's details on a form. It prefills the address and coordinates from the
 * device's current position and offers industry choices from the first locally stored package
 * drop. On Done, all six checked text fields must be non-empty. It then builds a PlantResponse
 * with a fresh GUID and the session's organization id, and hands it to AddPlantUseCase with itself
 * as the callback. On success, the returned id is written into the AddPlantParameters object
 * received as navigation data and the page goes back; on error, a message popup is shown.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AddPlantViewModel : Base.PageBaseViewModel, AddPlantUseCase.ICallback
    {
        private readonly AddPlantUseCase _addPlantUseCase;
        private readonly PackageDropRepository _packageDropRepo;
        /// <summary>
        /// Set only by CmdSelectIndustry and read for IndustryTypeID in CmdDone; null until an
        /// industry is picked.
        /// </summary>
        private IMenuItemModel _selectedIndustry;

        /// <summary>
        /// Same object that arrived as navigation data, so the created plant's id written here is
        /// visible to whoever holds it.
        /// </summary>
        private AddPlantParameters _parameters;

        public AddPlantViewModel()
        {
            _addPlantUseCase = new AddPlantUseCase(ApiInvoker, Localization);
            Plant = new PlantLocationModel();
            _packageDropRepo = new PackageDropRepository();

            Commands["Done"] = new Command(CmdDone);
            Commands["SelectIndustry"] = new Command<IMenuItemModel>(CmdSelectIndustry);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The cast yields null when the navigation data is of another type.
            _parameters = navigationData as AddPlantParameters;

            // Both are async void, so OnCreate returns before Industries and the Plant fields are
            // filled.
            this.InitIndustries();
            this.InitLocation();
        }

        private async void CmdDone()
        {
            if (CheckInputsValidty())
            {
                // The Organization field becomes PlantName and ZipCode becomes PinNumber.
                // OrganizationID falls back to 0 when the session or auth session is missing. Each
                // tap creates a new GUID.
                var addPlant = new PlantResponse
                  {
                      Address = Plant.Address,
                      Country = Plant.Country,
                      City = Plant.City,
                      IndustryTypeID = _selectedIndustry.Id,
                      LocationLatitude = Plant.LocationLatitude,
                      LocationLongitude = Plant.LocationLongitude,
                      OrganizationID = SessionStore?.AuthSession?.OrganizationID ?? default(int),
                      PinNumber = Plant.ZipCode,
                      PlantName = Plant.Organization,
                      UniqueID = Guid.NewGuid().ToString()
                };
                
                // The outcome comes back through OnAddPlantSuccess or OnAddPlantError on this
                // instance.
                await _addPlantUseCase.ExecuteAsync(addPlant, this);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Dialog_Complete_All_Fields"));
            }
        }

        private void CmdSelectIndustry(IMenuItemModel selectedIndustry)
        {
            // The label is what CheckInputsValidty tests.
            Plant.Industry = selectedIndustry.Label;
            _selectedIndustry = selectedIndustry;
        }

        private async void InitIndustries()
        {
            var packages = await _packageDropRepo.GetAllAsync();
            // Only the first package's industry types are used, each mapped to a MenuItemModel of
            // name and id. Industries stays null when there are no packages or that package has no
            // types.
            this.Industries = packages?.FirstOrDefault()?.IndustryTypes?.Select(
                   x => new MenuItemModel(x.IndustryTypeName, x.IndustryTypeID)).ToList();
        }

        private async void InitLocation()
        {
            try
            {
                // The finally block hides the progress indicator even when locating throws.
                // Exceptions are only logged, leaving the fields for manual entry.
                await Popup.ShowProgressAsync();
                var result = await LocationUtils.GetCurrentPositionAddressAsync();
                if (result != null)
                {
                    this.Plant.Address = GetAddressString(result);
                    this.Plant.City = result.Locality;
                    this.Plant.Country = result.CountryName;
                    this.Plant.ZipCode = result.PostalCode;
                    // The invariant culture keeps a dot as the decimal separator on every device
                    // locale, e.g. 48.1374 rather than 48,1374.
                    this.Plant.LocationLatitude = result.Latitude.ToString(CultureInfo.InvariantCulture);
                    this.Plant.LocationLongitude = result.Longitude.ToString(CultureInfo.InvariantCulture);

                }
            }
            catch (Exception e)
            {
                Logger.Log(e.ToString());
            }
            finally
            {
                await Popup.HideProgressAsync();
            }
        }

        private bool CheckInputsValidty()
        {
            // Coordinates are not checked, so a plant can be submitted with whatever latitude and
            // longitude InitLocation left.
            if (string.IsNullOrEmpty(Plant.ZipCode) ||
                string.IsNullOrEmpty(Plant.Organization) ||
                string.IsNullOrEmpty(Plant.Industry) ||
                string.IsNullOrEmpty(Plant.Country) ||
                   string.IsNullOrEmpty(Plant.City) ||
                      string.IsNullOrEmpty(Plant.Address))
            {
                return false;
            }
            return true;
        }

        private string GetAddressString(Address address)
        {
            // Joins the non-null parts in the order house number, street, sublocality, sub-admin
            // area. For example, "12", "Main St", null, "County" gives "12, Main St, County". Only
            // null is skipped, so empty strings still add a separator.
            List<string> components = new List<string>();
            if (address.SubThoroughfare != null)
            {
                components.Add(address.SubThoroughfare);
            }
            if (address.Thoroughfare != null)
            {
                components.Add(address.Thoroughfare);
            }
            if (address.SubLocality != null)
            {
                components.Add(address.SubLocality);
            }
            if (address.SubAdminArea != null)
            {
                components.Add(address.SubAdminArea);
            }
            return string.Join(", ", components);
        }

        public async void OnAddPlantSuccess(string uniqueId)
        {
            // The id is stored before navigating so it is in place once this page is gone.
            _parameters.AddedPlantUniqueId = uniqueId;
            await Navigation.GoBackAsync();
        }

        public async void OnAddPlantError(string error)
        {
            // Shows the use case's error text under a localized title with a single OK button.
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error, null, Localization.GetString("Button_OK"));
        }

        /// <summary>
        /// Backed by the base class's Get/Set storage.
        /// </summary>
        public PlantLocationModel Plant
        {
            get { return Get<PlantLocationModel>(); }
            set { Set(value); }
        }

        public IEnumerable<IMenuItemModel> Industries
        {
            get { return Get<IEnumerable<IMenuItemModel>>(); }
            set { Set(value); }
        }
    }
}
