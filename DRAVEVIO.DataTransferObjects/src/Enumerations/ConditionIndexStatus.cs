/*
 * Rates condition from Good at 1 to Poor at 3, with NotApplicable at -1 and Unknown at 0.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ConditionIndexStatus
    {
        NotApplicable = -1,
        Unknown = 0,
        Good = 1,
        Tolerable = 2,
        Poor = 3,
    }
}
