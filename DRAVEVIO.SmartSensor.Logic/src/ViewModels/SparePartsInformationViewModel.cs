/*
 * Shows the spare parts of the asset whose serial number arrives as navigation data. The parts are
 * fetched once from the asset API, sorted by name and stripped of bracketed text, and a search
 * text can then filter them. _sparePartsList keeps the full cleaned list, while the bound
 * SparePartsList holds only what the current search matches. A failed fetch shows an error message
 * and goes back once it is dismissed.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SparePartsInformationViewModel : PageBaseViewModel
    {
        private string _serialNumber;
        /// <summary>
        /// Unfiltered source for every search, filled only by RetrieveSparePartsAsync.
        /// </summary>
        private List<SparePartResponse> _sparePartsList;

        public ObservableCollection<SparePartResponse> SparePartsList
        {
            get { return Get<ObservableCollection<SparePartResponse>>(); }
            set { Set(value); }
        }

        public SparePartsInformationViewModel()
        { }

        public async override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _serialNumber = navigationData as String;
            _sparePartsList = new List<SparePartResponse>();
            SparePartsList = new ObservableCollection<SparePartResponse>();
            // The filter command is registered before the first load, as the search bar can be
            // typed in while the list is loading.
            Commands["OnInputTextChanged"] = new Command<string>(CmdInputTextChanged);
            // The progress indicator shown here is hidden at the end of RetrieveSparePartsAsync,
            // after the API call returns.
            await Popup.ShowProgressAsync();
            await RetrieveSparePartsAsync();
        }

        private void CmdInputTextChanged(string searchRule)
        {
            // Each search starts from the full list, so deleting characters widens the results
            // again. A part matches when its product name or part code contains the text, ignoring
            // case. Null entries and parts lacking both fields never match.
            var filteredList = _sparePartsList?.Where(x => x != null)
            .Where(x => (x.ProductName?.ContainsIgnoreCase(searchRule) ?? false) || (x.PartCode?.ContainsIgnoreCase(searchRule) ?? false));
            SparePartsList.Clear();

            SparePartsList.AddAll(filteredList);
        }

        private async Task RetrieveSparePartsAsync()
        {
            await ApiInvoker.InvokeAsync(AssetApi.GetAssetSparePartsInfo(_serialNumber).OnSucces((response) =>
            {
                if(response.Any())
                {
                    // Sorting happens before brackets are removed, so the order follows the raw
                    // names.
                    response = response.OrderBy(o => o.ProductName).ToList();

                    // The pattern is greedy: "Seal [A] kit [B]" becomes "Seal ", keeping the
                    // trailing space, because everything from the first opening bracket to the
                    // last closing bracket is removed.
                    foreach (var sparePart in response)
                    {
                        //Note: We need to replace every text contained between brackets and the brackets itself due to the variation of text received on the response.
                        if (sparePart.ProductName != null)
                            sparePart.ProductName = Regex.Replace(sparePart.ProductName, @"(\[.*\])", "");

                        _sparePartsList.Add(sparePart);
                    }

                    // A new collection is assigned, not filled in place; an empty response leaves
                    // the list empty.
                    SparePartsList = new ObservableCollection<SparePartResponse>();

                    // Text typed while loading is not applied here, so the full list shows until
                    // the search text changes again.
                    SparePartsList.AddAll(_sparePartsList);
                }

            }).OnFailure(async (apiError) =>
            {
                // Dismissing the error with OK navigates back from this page.
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_Common"), null, Localization.GetString("Button_OK"),
                            (result) =>
                            {
                                Navigation.GoBackAsync();
                            });
            }));

            await Popup.HideProgressAsync();
        }
    }
}
