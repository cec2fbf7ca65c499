namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Values are explicit; changing them changes the number each name maps to.
    /// </summary>
    public enum PermissionType
    {
        //
        // Summary:
        //     This constant is used to determine access to the camera.
        Camera = 2,
        Location = 4,
        Photos = 7,
        Storage = 11      
    }
}
