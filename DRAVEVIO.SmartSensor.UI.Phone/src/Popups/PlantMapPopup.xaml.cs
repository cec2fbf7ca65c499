/*
 * Shows a plant's assets as a list inside a popup and passes the chosen asset's ID back to the
 * caller before closing. Create builds the popup, stores the plant and assets in bindable
 * properties, sizes the list to fit every row and subscribes the optional callback. Picking a row
 * raises AssetSelected with that asset's ID and then closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantMapPopup : PopupBase
    {
		public static readonly BindableProperty PlantProperty =
			BindableProperty.Create(propertyName: "Plant", returnType: typeof(PlantWithHealthResponse), declaringType: typeof(PlantMapPopup), defaultValue: default(PlantWithHealthResponse), defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty PlantAssetsProperty =
			BindableProperty.Create(propertyName: "PlantAssets", returnType: typeof(IEnumerable<AssetResponse>), declaringType: typeof(PlantMapPopup), defaultValue: default(IEnumerable<AssetResponse>), defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Being private, this event can only get a subscriber through Create.
		/// </summary>
		private event PlantMapPopupAssetSelectedEventHandler AssetSelected;

	    /// <summary>
	    /// Initializes a new instance of the <see cref="PlantMapPopup" /> class.
	    /// </summary>
		public PlantMapPopup(PlantWithHealthResponse plant, IEnumerable<AssetResponse> plantAssets)
        {
            // This must run first, because it creates plantListView, which is used below.
            InitializeComponent();

            Plant = plant;
            PlantAssets = plantAssets;
            // The list height fits all rows, so 3 assets with a row height of 40 give 120, and
            // null assets give 0.
            plantListView.HeightRequest = (PlantAssets?.Count() ?? 0) * plantListView.RowHeight;
        }

        public PlantWithHealthResponse Plant
        {
			get { return GetValue(PlantProperty) as PlantWithHealthResponse; }
			set { SetValue(PlantProperty, value); }
        }
        public IEnumerable<AssetResponse> PlantAssets {
			get { return GetValue(PlantAssetsProperty) as IEnumerable<AssetResponse>; }
			set { SetValue(PlantAssetsProperty, value); }
		}

		public static PlantMapPopup Create(PlantWithHealthResponse plant, IEnumerable<AssetResponse> plantAssets, PlantMapPopupAssetSelectedEventHandler assetSelectedCallback)
		{
			PlantMapPopup popup = new PlantMapPopup(plant, plantAssets);
			if (assetSelectedCallback != null)
			{
				popup.AssetSelected += assetSelectedCallback;
			}
			return popup;
		}

		private void OnAssetSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// The callback runs before Close, while the popup is still open.
			AssetSelected?.Invoke(((AssetResponse)e.SelectedItem).AssetID);
			Close();
		}
    }
}
