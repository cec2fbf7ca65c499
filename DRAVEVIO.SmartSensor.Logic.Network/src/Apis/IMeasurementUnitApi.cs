/*
 * Refit interface with a single GET that returns measurement units grouped into
 * MeasurementUnitGroupResponse entries, kept from linker removal by Preserve.
 */
using RefitInternalGenerated;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IMeasurementUnitApi
    {
        [Get("/MeasurementUnits")]
        Task<List<MeasurementUnitGroupResponse>> GetMeasurementUnitsAsync();
    }
}
