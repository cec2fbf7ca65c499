namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// One spare part line, with part code, product name and quantity.
    /// </summary>
    public class SparePartItemDTO : BaseDTO
    {
        /// <summary>
        /// Represents Item Number of Spare part
        /// </summary>
        public string item { get; set; }

        /// <summary>
        /// Represents Part Code - Article number of Spare part
        /// </summary>
        public string partCode { get; set; }

        /// <summary>
        /// Represents Product Name
        /// </summary>
        public string productName { get; set; }

        /// <summary>
        /// Represents Quantity of Spare part
        /// </summary>
        public int quantity { get; set; }
    }
}
