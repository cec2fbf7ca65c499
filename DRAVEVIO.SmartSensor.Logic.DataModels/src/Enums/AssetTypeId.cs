namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    /// <summary>
    /// Values 4 to 6 are skipped; keep existing numbers because they are persisted.
    /// </summary>
    public enum AssetTypeId
    {
        /// <summary>
        /// Not chosen yet, e.g. for a sensor known only by its type.
        /// </summary>
        Uninitialized = -1,
        Unknown = 0,
        Motor = 1,
        Pump = 2,
        Bearing = 3,
        Ambient = 7,
        EcmDrive = 8,
        GenericMachine = 9
    }
}
