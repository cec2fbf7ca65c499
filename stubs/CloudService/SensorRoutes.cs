// Stand-in for the cloud service the app talks to (see the README): sensors by identifier and
// type, their features, subscription (activated by a code), authentication ID and pass key. The
// status codes are those the app reads (its Utils/ErrorUtils.cs): 409 an unknown sensor, 405 an
// activation code that isn't good.
using System;
using System.Linq;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class SensorRoutes
    {
        /// <summary>
        /// The sensor property the app reads the authentication ID from (the data
        /// models' SensorPropertyConstants.AuthenticationID).
        /// </summary>
        private const string AuthenticationID = "AuthenticationID";

        public static void Map(IEndpointRouteBuilder signedIn)
        {
            // A feature sent again replaces the stored value.
            signedIn.MapPost("/Sensors/Features", (SensorFeatureRequestDTO request, CloudState state) =>
                WithSensor(state, request.sensorIdentifier, request.sensorTypeID, sensor =>
                {
                    foreach (var feature in request.features ?? Array.Empty<SensorFeatureValueRequestDTO>())
                    {
                        var stored = sensor.Features.FirstOrDefault(f => f.featureKey == feature.featureKey);
                        if (stored == null)
                        {
                            sensor.Features.Add(stored = new SensorFeatureValueSimpleResponseDTO { featureKey = feature.featureKey, isVisible = true });
                        }
                        stored.featureValue = feature.featureValue;
                        stored.timeStamp = feature.timeStamp;
                    }
                    return Results.Ok();
                }));

            // With a serial number, the asset properties are the nameplate of that product; without
            // one, those of the sensor's asset (the nameplate a replacing sensor gets).
            signedIn.MapGet("/Sensors/{sensorID}", (string sensorID, int sensorTypeID, CloudState state, string assetSerialNumber = null) =>
                WithSensor(state, sensorID, sensorTypeID, sensor =>
                {
                    var asset = state.FindAsset(sensor.AssetID ?? 0);
                    var plant = state.Plants.FirstOrDefault(p => p.PlantID == asset?.PlantID);
                    var profile = state.PackageDrop.sensorTypes.SelectMany(t => t.configurationProfiles).FirstOrDefault(p => p.configurationProfileID == asset?.ConfigurationProfileID);
                    var product = AssetRoutes.FindProduct(state, assetSerialNumber);
                    var assetTypeID = asset?.AssetTypeID ?? state.PackageDrop.sensorTypes.Where(t => t.sensorTypeID == sensor.SensorTypeID)
                        .SelectMany(t => t.configurationProfiles).Select(p => p.assetTypeID).FirstOrDefault();
                    return Results.Ok(new SensorExtendedResponseDTO
                    {
                        sensorIdentifier = sensor.SensorIdentifier,
                        revision = sensor.Revision,
                        assetName = asset?.AssetName,
                        assetID = asset?.AssetID,
                        plantID = plant?.PlantID,
                        plantName = plant?.PlantName,
                        firmwareVersion = sensor.FirmwareVersion,
                        configurationProfileID = profile?.configurationProfileID,
                        configurationProfileName = profile?.configurationProfileName,
                        lastActivityDate = asset?.LastMeasurementOn,
                        commisioningDate = sensor.CommissioningDate,
                        isCommissioned = asset != null,
                        organization = asset == null ? null : state.GetOrganization(asset.OrganizationID),
                        sensorType = new SensorTypeDTO { sensorTypeID = sensor.SensorTypeID, sensorTypeName = state.PackageDrop.sensorTypes.FirstOrDefault(t => t.sensorTypeID == sensor.SensorTypeID)?.name },
                        properties = sensor.Properties,
                        subscription = state.SubscriptionOf(sensor),
                        assetProperties = product != null ? state.PropertyValues(assetTypeID, product.Nameplate)
                            : asset == null ? null : state.PropertyValues(assetTypeID, asset.Properties)
                    });
                }));

            // A code is good once, for the months it was issued for, from today.
            signedIn.MapPost("/Sensors/{sensorID}/Subscription", (string sensorID, string activationCode, CloudState state) =>
            {
                lock (state)
                {
                    var sensor = state.Sensors.FirstOrDefault(s => string.Equals(s.SensorIdentifier, sensorID, StringComparison.OrdinalIgnoreCase));
                    var code = state.ActivationCodes.FirstOrDefault(c => c.Code == activationCode && c.UsedFor == null);
                    if (sensor == null)
                    {
                        return AssetRoutes.NoSuchSensor();
                    }
                    if (code == null)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status405MethodNotAllowed, "The activation code is not valid.");
                    }
                    code.UsedFor = sensor.SensorIdentifier;
                    sensor.Subscription = new SensorActiveSubscriptionResponseDTO
                    {
                        subscriptionLevel = code.SubscriptionLevel,
                        startDate = DateTime.UtcNow,
                        endDate = DateTime.UtcNow.AddMonths(code.Months),
                        activationCode = code.Code,
                        isBasicSubscription = code.SubscriptionLevel?.id == (int)SubscriptionType.Basic
                    };
                    return Results.Ok(state.SubscriptionOf(sensor));
                }
            });

            // Kept as the sensor property the app reads the authentication ID from.
            signedIn.MapPost("/Sensors/{sensorIdentifier}/AuthenticationID", (string sensorIdentifier, int sensorTypeID, ValueRequestDTO value, CloudState state) =>
                WithSensor(state, sensorIdentifier, sensorTypeID, sensor =>
                {
                    sensor.Properties.RemoveAll(p => p.propertyKey == AuthenticationID);
                    sensor.Properties.Add(new SensorPropertyValueResponseDTO { propertyKey = AuthenticationID, propertyName = "Authentication ID", propertyDataType = "String", propertyValue = value.value });
                    return Results.Ok();
                }));

            signedIn.MapPost("/Sensors/{sensorIdentifier}/PassKey", (string sensorIdentifier, int sensorTypeID, ValueRequestDTO value, CloudState state) =>
                WithSensor(state, sensorIdentifier, sensorTypeID, sensor =>
                {
                    sensor.PassKey = value.value;
                    return Results.Ok();
                }));
        }

        /// <summary>
        /// Runs the call on the sensor under the state's lock; an unknown sensor is a conflict (409).
        /// </summary>
        private static IResult WithSensor(CloudState state, string sensorIdentifier, int sensorTypeID, Func<Sensor, IResult> call)
        {
            lock (state)
            {
                var sensor = state.FindSensor(sensorIdentifier, sensorTypeID);
                return sensor == null ? AssetRoutes.NoSuchSensor() : call(sensor);
            }
        }
    }
}
