namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System;

    using DRAVEVIO.DataTransferObjects.Enumerations;

    /// <summary>
    /// state dto for activation code
    /// </summary>
    public class ActivationCodeStateDTO : BaseDTO
    {
        /// <summary>
        /// state of this code
        /// </summary>
        public ActivationCodeState state { get; set; }

        /// <summary>
        /// user who activated this code
        /// <br />
        /// for redeemed codes only
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// Date when user activated the code.
        /// </summary>
        public DateTime stateDate { get; set; }
    }
}
