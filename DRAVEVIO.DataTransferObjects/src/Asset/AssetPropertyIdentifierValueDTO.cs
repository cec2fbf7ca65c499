namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// One of the fixed values an asset property offers.
    /// </summary>
    public class AssetPropertyIdentifierValueDTO : BaseDTO
    {
        public int? id { get; set; }

        public string value { get; set; }
    }
}
