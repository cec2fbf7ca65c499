using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines user registration type
    /// </summary>
    public enum UserRegistrationType
    {
        /// <summary>
        /// The attribute on each member gives the ADFS claim text it is matched against, so that
        /// text must stay exactly as written.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Self registed user
        /// </summary>
        [ADFSClaimValue("Self-registered Users")]
        SelfRegisteredUser,

        /// <summary>
        /// Managed External User
        /// </summary>
        [ADFSClaimValue("Managed External Users")]
        ManagedExternalUser
    }
}
