/*
 * Adapts an asset group response to the popup menu item contract, giving its ID and name, with a
 * count as the description.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class AssetGroupItemModel : IPopupMenuItem
    {
        public AssetGroupItemModel(AssetGroupResponse model, int count = -1)
        {
            this.model = model;
            this.count = count;
        }

		public int Id => model.AssetGroupID;

		public string Title => model.AssetGroupName;

		/// <summary>
		/// With the default count of -1 the description reads "-1", because nothing replaces the
		/// default.
		/// </summary>
		public string Description => count.ToString(); 

        private AssetGroupResponse model;
        private int count;
    }
}
