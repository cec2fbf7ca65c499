/*
 * Workflow kinds numbered 0 to 11; AddAsset is 0, so it is also the value an unset WorkflowType
 * field holds.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum WorkflowType
    {
        AddAsset = 0,
        BatchMeasurementProcessing = 1,
        BatchMeasurementProcessingForML = 2,
        DeleteAsset = 3,
        EditAsset = 4,
        LoadMeasurements = 5,
        ReplaceSensor = 6,
        StatisticsUpdate = 7,
        TransferAssetToGroup = 8,
        UpdateActivationCode = 9,
        UpdateAsset = 10,

        UpdateSensorTag = 11
    }
}
