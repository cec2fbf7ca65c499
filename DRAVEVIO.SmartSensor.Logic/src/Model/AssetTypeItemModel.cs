/*
 * Wraps an asset type so it can be listed as a popup menu item with an ID, a name and a count.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class AssetTypeItemModel : IPopupMenuItem
    {
        public AssetTypeItemModel(AssetType model, int count = -1)
        {
            this.model = model;
            this.count = count;
        }

		/// <summary>
		/// The asset type ID is cast explicitly to int to fit the menu item's integer ID.
		/// </summary>
		public int Id => (int)model.AssetTypeID;

		public string Title => model.AssetTypeName;

		public string Description => count.ToString();

        private AssetType model;
        private int count;
    }
}
