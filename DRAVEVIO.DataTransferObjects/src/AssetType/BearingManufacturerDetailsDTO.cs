namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// A manufacturer's make of a bearing, with its defect frequency factors.
    /// </summary>
    public class BearingManufacturerDetailsDTO : ManufacturerDTO
    {
        public int bearingID { get; set; }

        public double BSF { get; set; }

        public double BPFI { get; set; }

        public double BPFO { get; set; }

        public double bearingCount { get; set; }

        public bool bearingSealed { get; set; }
    }
}
