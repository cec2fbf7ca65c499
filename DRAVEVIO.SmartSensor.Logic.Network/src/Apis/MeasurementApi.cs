/*
 * Wraps measurement endpoints as static factories, each returning an IApiCall built around an
 * async lambda that maps input to a transfer object where needed, awaits the inherited Api client
 * and maps the reply back with Map. Only the post goes through CreateSyncableApiCall with a
 * ChangeLog; the two reads use plain CreateApiCall.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class MeasurementApi : BaseApi<IMeasurementApi>
    {
        /// </inheritdoc>
        public static IApiCall<List<MeasurementUnitGroupResponse>> GetUserMeasurementUnits()
        {
            return CreateApiCall(async () =>
            {

                var units = await Api.GetUserMeasurementUnitsAsync();

                var result = Map<List<MeasurementUnitGroupResponse>>(units);

                return result;
            });
        }
        public static IApiCall<bool> PostMeasurementData(MeasurementData request)
        {
            // The ChangeLog is keyed by AssetUniqueID, not AssetID. The last argument is true only
            // when AssetID is 0, so an asset with AssetID 17 passes false.
            return CreateSyncableApiCall(async () =>
            {
                var req = Map<MeasurementAddRequestDTO>(request);

                await Api.PostMeasurementDataAsync(req);

                // This line is reached only if the post did not throw, so true means the awaited
                // call completed.
                return true;
            }, new ChangeLog { Method = ChangeMethod.Add, Type = EntityType.Measurement, EntityId = request.AssetUniqueID },
            true, request.AssetID == 0);
        }
        public static IApiCall<List<MeasurementsResponse>> GetMeasurementsValue(int assetId, string measurementTypes, DateTime from, DateTime to)
        {
            return CreateApiCall(async () =>
            {
                // Both bounds go out in the round-trip "o" format, which keeps fractional seconds
                // and marks UTC values with Z and local ones with their offset. measurementTypes
                // is passed on unchanged.
                var request = await Api.GetMeasurementsValueAsync(assetId, measurementTypes, from.ToString("o"), to.ToString("o"));
                return Map<List<MeasurementsResponse>>(request);
            });
        }
        protected override Profile ProvideMapProfile()
        {
            return new MeasurementApiProfile();
        }

    }
}
