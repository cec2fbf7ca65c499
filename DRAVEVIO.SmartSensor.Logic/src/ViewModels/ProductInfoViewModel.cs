/*
 * Loads product properties for a serial number passed as navigation data and shows them as
 * localized name/value fields. The request runs behind a progress overlay that both the success
 * and the failure handler hide. An empty serial, an empty response and a failed request all end in
 * the same error dialog, whose button returns to the asset list page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class ProductInfoViewModel : PageBaseViewModel
    {  
        /// <summary>
        /// Defined the list of Asset Proerties
        /// </summary>
        public IEnumerable<DashboardDataField> AssetProperties
        {
            get { return Get<IEnumerable<DashboardDataField>>(); }
            private set { Set(value); }
        }
 
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // A direct cast: the page expects a string, such as the serial that
            // NavigationViewModel extracts from a scanned QR code.
            string serialNumber = (string)navigationData;

            if (string.IsNullOrEmpty(serialNumber))
            {
                await ShowErrorMessageAsync();
            }
            else
            {
                //display the progress dialog while request is being pending.
                await Popup.ShowProgressAsync();

                await ApiInvoker.InvokeAsync(AssetApi.GetAssetProductInfo(serialNumber)
                    .OnSucces(async response =>
                    {
                        await Popup.HideProgressAsync();

                        if (response != null && response.Any())
                        {
                            // Each key is localized, falling back to the raw key, and a null value
                            // is shown as "-". For example, an untranslated key "Voltage" with a
                            // null value becomes the field Voltage / -. Select is deferred, so the
                            // mapping runs again each time the list is enumerated.
                            AssetProperties = response.Select(p => new DashboardDataField
                            {
                                Name = Localization.GetString(p.Key) ?? p.Key,
                                Value = p.Value ?? "-"
                            });
                        }
                        else
                        {
                            await ShowErrorMessageAsync();
                        }
                    })

                     .OnFailureAsync(async (ApiError resposnse) =>
                     {
                         await Popup.HideProgressAsync();
                         await ShowErrorMessageAsync();
                     }));

                
            }
        }

        public override async void OnBackRequested()
        {
            Logger.Log($"Page OnBackRequested (overridden)", Contracts.LogLevel.Debug, GetType().Name, nameof(OnBackRequested));
            // Returns to the asset list page instead of the page that opened this one; the error
            // dialog's button also ends here.
            await Navigation.ReturnPageAsync<IAssetListPage>();
        }

        private async Task ShowErrorMessageAsync()
        {
            await Popup.ShowMessageAsync(Localization.GetString("Title_NoProductInfo"), Localization.GetString("Text_NoProductInfo"), null, Localization.GetString("Button_OK"), (r) =>
                {
                    OnBackRequested();
                });
        }
    }
}
