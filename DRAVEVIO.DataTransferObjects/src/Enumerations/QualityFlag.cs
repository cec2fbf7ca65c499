/*
 * Quality flags: NotValidated 0, two boundary failures at 1 and 2, and Success at 9.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum QualityFlag
    {
        NotValidated = 0,
        OutOfRange = 1,
        OutOfOperationBoundaries = 2,
        Success = 9
    }
}
