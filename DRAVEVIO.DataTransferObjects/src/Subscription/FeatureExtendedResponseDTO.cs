namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.Collections.Generic;

    /// <summary>
    /// response dto for feature
    /// </summary>
    public class FeatureExtendedResponseDTO : FeatureResponseDTO
    {
        /// <summary>
        /// Description of feature
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// list of api groups mapped to this feture
        /// </summary>
        public IList<ApiGroupResponseDTO> apiGroups { get; set; }
    }
}
