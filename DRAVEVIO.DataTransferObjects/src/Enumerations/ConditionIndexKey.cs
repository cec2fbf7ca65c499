/*
 * Condition index keys; Availability is fixed at 0 and the other three follow as 1, 2 and 3.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ConditionIndexKey
    {
        ConditionIndexForAvailability = 0,
        ConditionIndexForReliability,
        ConditionIndexForEnvironment,
        ConditionIndexForStress,
    }
}
