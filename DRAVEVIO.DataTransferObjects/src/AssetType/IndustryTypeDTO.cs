namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// An industry a plant can belong to.
    /// </summary>
    public class IndustryTypeDTO : BaseDTO
    {
        public int industryTypeID { get; set; }

        public string industryTypeName { get; set; }
    }
}
