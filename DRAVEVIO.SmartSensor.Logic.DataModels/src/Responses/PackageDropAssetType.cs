/*
 * Describes one asset type: its id and name, its properties, and event log subtypes grouped by
 * event log type.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class PackageDropAssetType
	{
		public AssetTypeId AssetTypeID { get; set; }
        public List<PackageDropAssetProperty> AssetProperties { get; set; }
        public Dictionary<EventLogType, List<EventLogSubTypeResponse>> EventLogSubTypes { get; set; }
		public string AssetTypeName { get; set; }
	}
}
