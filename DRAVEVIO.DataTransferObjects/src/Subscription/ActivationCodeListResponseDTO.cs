namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.Collections.Generic;

    /// <summary>
    /// response dto for activation code list
    /// </summary>
    public class ActivationCodeListResponseDTO : BaseDTO
    {
        /// <summary>
        /// Paginated list of activation codes
        /// </summary>
        public IList<ActivationCodeResponseDTO> activationCodeList { get; set; }

        /// <summary>
        /// Number of entries of activcation codes
        /// </summary>
        public int numberOfEntries { get; set; }
    }
}
