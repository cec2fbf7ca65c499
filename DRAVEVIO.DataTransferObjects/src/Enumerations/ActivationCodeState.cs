namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines activation state
    /// </summary>
    public enum ActivationCodeState
    {
        /// <summary>
        /// Defined in order starting at 0, so inserting a member shifts every stored value after
        /// it.
        /// </summary>
        Undefined,
        New,        // sensor, voucher, or subscription level activation code
        Printed,
        Active,     // ready to use generated coupon code
        Spent,      // used
        Expired,    // not used on valid date
        Disabled    // removed from the system without being expired
    }
}
