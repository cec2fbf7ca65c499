using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// A new asset, with the sensor it is commissioned with and the plant it stands in.
    /// </summary>
    public class AssetAddRequestDTO : AssetBaseRequestDTO
    {
        public int assetTypeID { get; set; }

        public int? configurationProfileID { get; set; }

        public int plantID { get; set; }

        public string uniqueID { get; set; }

        public string sensorIdentifier { get; set; }

        public DateTime createdOn { get; set; }

        public int organizationID { get; set; }

        public string firmWareVersion { get; set; }

        public bool isFavourite { get; set; }

        public int sensorTypeID { get; set; }
    }
}
