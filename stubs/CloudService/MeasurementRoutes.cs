// Stand-in for the cloud service the app talks to (see the README): measurements uploaded from the
// sensors of assets (the values read and the trend records) and their values over a period. An
// upload older than the newest one stored is refused with 412, and the values over a period of an
// asset whose sensor has no subscription with 405 (not subscribed), as the app reads them (the REST
// client's Utils/ErrorUtils.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Measurement;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class MeasurementRoutes
    {
        public static void Map(IEndpointRouteBuilder signedIn)
        {
            // The values read are stored at the time the measurement was taken, the trend values at
            // the time of their record.
            signedIn.MapPost("/Measurement", (MeasurementAddRequestDTO request, CloudState state) =>
            {
                var takenOn = request.measurementTakenOn.ToUniversalTime();
                lock (state)
                {
                    var asset = state.FindAsset(request.assetID);
                    if (asset == null)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such asset.");
                    }
                    if (asset.LastMeasurementOn > takenOn)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status412PreconditionFailed, "Newer measurements of this asset are stored.");
                    }
                    var values = (request.cumulativeData ?? new List<MeasurementRequestDTO>()).Select(v => (Value: v, Created: takenOn))
                        .Concat((request.trendData ?? new List<TrendMeasurementRequestDTO>()).SelectMany(t => (t.trendValues ?? new List<MeasurementRequestDTO>()).Select(v => (Value: v, Created: t.measurementCreatedOn.ToUniversalTime()))));
                    state.Measurements.AddRange(values.Select(m => new Measurement { AssetID = asset.AssetID, MeasurementTypeCode = m.Value.measurementTypeCode, Value = m.Value.value, Created = m.Created }));
                    asset.LastMeasurementOn = takenOn;
                    return Results.Ok();
                }
            });

            // measurementTypes: type ids, comma separated; from and to: round-trip ("o") times. The
            // values are in US customary units, which the trend page converts from
            // (TrendDataViewModel).
            signedIn.MapGet("/Measurement", (int assetID, string measurementTypes, string from, string to, CloudState state) =>
            {
                var typeIDs = (measurementTypes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                if (!DateTime.TryParse(from, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var start)
                    || !DateTime.TryParse(to, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var end))
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The period is not valid.");
                }
                start = start.ToUniversalTime();
                end = end.ToUniversalTime();
                lock (state)
                {
                    if (state.Sensors.FirstOrDefault(s => s.AssetID == assetID)?.IsSubscribed(DateTime.UtcNow) != true)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status405MethodNotAllowed, "The asset's sensor has no subscription.");
                    }
                    return Results.Ok(state.MeasurementTypes().Where(t => typeIDs.Contains(t.measurementTypeID.ToString(CultureInfo.InvariantCulture))).Select(t => new MeasurementsResponseDTO
                    {
                        measurementTypeID = t.measurementTypeID,
                        measurementTypeCode = t.measurementTypeCode,
                        measurementTypeName = t.measurementTypeName,
                        measurementTypePrecision = t.measurementTypePrecision,
                        measurementUnitGroup = t.measurementUnitGroup,
                        measurementTypeSequenceNo = t.measurementTypeSequenceNo,
                        measurements = state.Measurements
                            .Where(m => m.AssetID == assetID && m.MeasurementTypeCode == t.measurementTypeCode && m.Created >= start && m.Created <= end)
                            .OrderBy(m => m.Created)
                            .Select(m => new MeasurementValueResponseDTO { measurementValue = state.InUsCustomaryUnit(m.TypedValue, t.measurementUnitGroup?.measurementUnitGroupID), measurementCreated = m.Created }).ToList()
                    }).ToList());
                }
            });
        }
    }
}
