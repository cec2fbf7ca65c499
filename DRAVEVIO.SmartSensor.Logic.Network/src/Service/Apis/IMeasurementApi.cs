/*
 * Declares the measurement unit and measurement data endpoints for Refit, each sent with the
 * bearer header.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Measurement;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for measurement units and measurement data.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IMeasurementApi
    {
        [Get("/MeasurementUnits")]
        Task<List<MeasurementUnitGroupResponseDTO>> GetUserMeasurementUnitsAsync();

        [Post("/Measurement")]
        Task PostMeasurementDataAsync([Body(BodySerializationMethod.Serialized)] MeasurementAddRequestDTO request);

        /// <summary>
        /// All four arguments become query keys; measurementTypes, from and to are sent as text
        /// exactly as the caller formats them.
        /// </summary>
        [Get("/Measurement")]
        Task<List<MeasurementsResponseDTO>> GetMeasurementsValueAsync([AliasAs("assetID")] int assetID, [AliasAs("measurementTypes")] string measurementTypes, [AliasAs("from")] string from, [AliasAs("to")] string to);
    }
}
