/*
 * Builds an asset edit request by copying an existing asset's fields into a new request body. The
 * asset's last-updated time and, optionally, its properties are copied too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class EditAssetRequest
    {
        public EditAssetRequest(AssetExtendedResponse asset, IEnumerable<AssetPropertyResponse> assetProperties = null)
        {
            PlantID = asset.PlantID;
            // UpdatedOn takes the asset's LastUpdatedOn as it was read, not the current time.
            UpdatedOn = asset.LastUpdatedOn;
            AssetName = asset.AssetName;
            SerialNumber = asset.SerialNumber;
            Description = asset.Description;
            FirmWareVersion = asset.FirmwareVersion;
            LocationLatitude = asset.LocationLatitude;
            LocationLongitude = asset.LocationLongitude;
            IsFavourite = asset.IsFavorite;
            // With no properties given, AssetProperties stays null rather than becoming an empty
            // list. Otherwise each property's type and value are copied into a new list.
            AssetProperties = assetProperties?.Select(p => new AssetPropertyValueRequest { AssetPropertyType = p.AssetPropertyType, AssetPropertyValue = p.AssetPropertyValue }).ToList();
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned.
        /// </summary>
        public string PlantUniqueID { get; set; }

        public int? PlantID { get; set; }

        public DateTime UpdatedOn { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public string FirmWareVersion { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public bool IsFavourite { get; set; }

        public IList<AssetPropertyValueRequest> AssetProperties { get; set; }
    }
}
