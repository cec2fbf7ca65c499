/*
 * Asset kinds with explicit values 1 to 9; no member has 0, so default(AssetType) matches no name.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AssetType
    {
        Motor = 1,
        Pump = 2,
        Bearing = 3,
        Drive = 4,
        Generator = 5,
        Transformer = 6,
        Ambient = 7,
        ECMDrive = 8,
        GenericMachine = 9
    }
}
