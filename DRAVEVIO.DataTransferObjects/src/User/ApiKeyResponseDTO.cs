namespace DRAVEVIO.DataTransferObjects.User
{
    using System;

    /// <summary>
    /// response dto for api key
    /// </summary>
    public class ApiKeyResponseDTO : ApiKeyBaseDTO
    {
        /// <summary>
        /// id of api key
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// creation date time
        /// </summary>
        public DateTime createdOn { get; set; }

        /// <summary>
        /// deleted on date, only set if the key is deleted
        /// </summary>
        public DateTime? deletedOn { get; set; }
    }
}
