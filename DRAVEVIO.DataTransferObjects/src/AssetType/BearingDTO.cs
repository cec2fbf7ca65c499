using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// A bearing and the manufacturers that make it.
    /// </summary>
    public class BearingDTO : BaseDTO
    {
        public int bearingID { get; set; }

        public string bearingNo { get; set; }

        public IList<BearingManufacturerDetailsDTO> manufacturers { get; set; }
    }
}
