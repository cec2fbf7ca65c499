/*
 * Implementation kinds: Undefined 0, StoredProcedure 1 and Method 2, all set explicitly.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ImplementationType
    {
        Undefined = 0,
        StoredProcedure = 1,
        Method = 2,
    }
}
