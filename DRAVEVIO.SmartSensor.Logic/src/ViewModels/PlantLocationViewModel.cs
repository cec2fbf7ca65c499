/*
 * Shows the organization's plants on a map and, when a plant is tapped, pops up that plant's
 * assets. OnCreate fetches all assets and then the plants with health data through the API,
 * keeping only plants with a usable location. CmdShowPlantAssets joins the two lists by plant ID.
 * While the page exists it listens to the local asset repository, and after an asset removal it
 * refetches the asset list the next time the page starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class PlantLocationViewModel : PageBaseViewModel
    {
        private readonly AssetRepository _assetRepo;
        private IList<AssetResponse> _allAssets;
        private bool _isAssetDeleted;

        public PlantLocationViewModel()
        {
            _assetRepo = new AssetRepository();

            Commands["ShowPlantAssets"] = new Command<int>(CmdShowPlantAssets);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Subscribed here and removed in OnDestroy, so asset removals are noticed for the
            // whole life of the page, including while other pages are on top.
            _assetRepo.Modified += OnAssetRepositoryModified;

            await Popup.ShowProgressAsync();

            // Assets are loaded before plants, so by the time PlantList is set, a tap can already
            // find the plant's assets.
            await UpdateAssetListAsync();
            await InitializePlantListAsync();

            await Popup.HideProgressAsync();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            _assetRepo.Modified -= OnAssetRepositoryModified;
        }

        public override async void OnStart()
        {
            base.OnStart();
            // After a deletion only the asset list is refetched; PlantList stays as it was.
            if (_isAssetDeleted)
            {
                // The flag is cleared before the refetch, so deletions reported during the refetch
                // mark the page again for the next start.
                _isAssetDeleted = false;

                await Popup.ShowProgressAsync();

                await UpdateAssetListAsync();

                await Popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// Gets the plant list.
        /// </summary>
        public IEnumerable<PlantWithHealthResponse> PlantList
        {
            get { return Get<IEnumerable<PlantWithHealthResponse>>(); }
            set { Set(value); }
        }        

        /// <summary>
        /// Remembers whether an asset was deleted.
        /// </summary>
        private void OnAssetRepositoryModified(LocalDb.RepositoryModifyAction action, IEnumerable<AssetExtendedResponse> elements)
        {
            // A later non-delete change keeps an earlier delete until OnStart checks it.
            _isAssetDeleted |= (action == LocalDb.RepositoryModifyAction.Remove);
        }

        /// <summary>
        /// Initializes the PlantList with the plants that have a valid location.
        /// </summary>
        private async Task InitializePlantListAsync()
        {
            if (SessionStore.AuthSession != null)
            {
                var orgId = SessionStore.AuthSession.OrganizationID;
                // PlantList is assigned only on success; on failure it keeps its previous value.
                await ApiInvoker.InvokeAsync(PlantApi.GetPlantListWithHealth(orgId).OnSucces(plants =>
                {
                    PlantList = plants.Where(plant => IsPlantLocationValid(plant)).ToList();
                }));
            }           
        }

        /// <summary>
        /// Simple validator for the plant location.
        /// </summary>
        private bool IsPlantLocationValid(PlantWithHealthResponse plant)
        {
            // A plant is kept only when its latitude and longitude parse to something other than
            // 0.0, e.g. "0" or "0.0" is dropped.
            return ParseUtils.ParseDouble(plant.LocationLatitude) != 0.0 && ParseUtils.ParseDouble(plant.LocationLongitude) != 0.0;
        }

        /// <summary>
        /// Updates the list of assets for the organization.
        /// </summary>
        private async Task UpdateAssetListAsync()
        {
            if (SessionStore.AuthSession != null)
            {
                var orgId = SessionStore.AuthSession.OrganizationID;

                // _allAssets is replaced only on success, so a failed refresh leaves the earlier
                // list in place.
                await ApiInvoker.InvokeAsync(AssetApi.GetAssetsList(orgId).OnSucces(assets =>
                {
                    _allAssets = assets;
                }));
            }
        }
       
        /// <summary>
        /// Hande Click of Plant Map Page.
        /// </summary>
        private void CmdShowPlantAssets(int plantID)
        {
            // A plant ID that is not in PlantList does nothing. If _allAssets is still null, the
            // popup receives null for the assets.
            var plant = PlantList.FirstOrDefault(p => p.PlantID == plantID);
            var assets = _allAssets?.Where(p => p.PlantID == plantID).ToList();
            
            if (plant != null)
            {
                Popup.ShowPlantMapPopupAsync(plant, assets, async assetID =>
                {
                    // The popup's callback receives an asset ID, which is looked up in the local
                    // asset repository rather than in _allAssets before that asset's dashboard
                    // opens.
                    AssetDashboardParameters data = new AssetDashboardParameters(await _assetRepo.GetAssetById(assetID), true);
                    await Navigation.GoPageAsync<IAssetDashboardPage>(data);
                });
            }
        }
    }
}
