namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// A manufacturer of assets or bearings.
    /// </summary>
    public class ManufacturerDTO : BaseDTO
    {
        public int manufacturerID { get; set; }

        public string manufacturerName { get; set; }
    }
}
