namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defined in order from 0; adding a member in the middle renumbers those after it.
    /// </summary>
    public enum RightType
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Full control on AssetRight on asset level (similar to Owner)
        /// </summary>
        AssetFullControl,

        /// <summary>
        /// Full control on AssetRight on UserGroup level
        /// </summary>
        UserGroupFullControl,

        /// <summary>
        /// View rights on AssetRight on UserGroup level
        /// </summary>
        UserGroupView
    }
}
