/*
 * Exposes sensor service endpoints as static IApiCall factories built on the profile below. Reads
 * map DTOs to domain responses. Writes map domain requests, or a value wrapped in ValueRequest, to
 * DTOs before awaiting the endpoint. Feature uploads, authentication IDs and passkey restores are
 * syncable calls tagged with a ChangeLog. Passkeys are encrypted before they are posted and
 * decrypted after they are read, using EncryptionHelper with the same key argument on both paths.
 */
#pragma warning disable 1591

using System;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using AutoMapper;
using DRAVEVIO.SmartSensorCommon.Encryption;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    internal class SensorApiProfile : Profile
    {
        public SensorApiProfile()
        {
            CreateMap<SensorFeatureRequest, SensorFeatureRequestDTO>();

            // Maps the featureValue member explicitly from FeatureValue; all other members rely on
            // AutoMapper's default matching.
            CreateMap<SensorFeatureValueRequest, SensorFeatureValueRequestDTO>().ForMember(m => m.featureValue, e => e.MapFrom(oo => oo.FeatureValue));
            CreateMap<DataModels.SensorFeatureModels.AccelerometerDeflectionModel, DataTransferObjects.Sensor.AccelerometerDeflectionModel>();
            CreateMap<DataModels.SensorFeatureModels.AccelerometerResultModel, DataTransferObjects.Sensor.AccelerometerResultModel>();
            CreateMap<DataModels.SensorFeatureModels.InterfaceErrorModel, DataTransferObjects.Sensor.InterfaceErrorModel>();
            CreateMap<DataModels.SensorFeatureModels.MagnetometerResultModel, DataTransferObjects.Sensor.MagnetometerResultModel>();
            CreateMap<DataModels.SensorFeatureModels.MicrophoneResultModel, DataTransferObjects.Sensor.MicrophoneResultModel>();
            // Power-saving settings use a custom converter instead of member matching.
            CreateMap<PowerSavingConfig, PowerSavingConfigurationModel>().ConvertUsing(new Mapping.Converters.PowerSavingConfigurationConverter());
            CreateMap<DataModels.SensorFeatureModels.SensorSelfTestValueModel, DataTransferObjects.Sensor.SensorSelfTestValueModel>();
            CreateMap<DataModels.SensorFeatureModels.ShockDetectionValueModel, DataTransferObjects.Sensor.ShockDetectionValueModel>();
            CreateMap<DataModels.SensorFeatureModels.FirmwareUpdateModel, DataTransferObjects.Sensor.FirmwareUpdateModel>();
            CreateMap<DataModels.SensorFeatureModels.TemperatureReadingModel, DataTransferObjects.Sensor.TemperatureReadingModel>();
            CreateMap<TemperatureStatus, TemperatureStatusModel>();
            CreateMap<DataModels.SensorFeatureModels.VibrationReadingModel, DataTransferObjects.Sensor.VibrationReadingModel>();
            CreateMap<DataModels.SensorFeatureModels.SensorEdwinSelfTestValueModel, DataTransferObjects.Sensor.SensorEdwinSelfTestValueModel>();
            CreateMap<ValueRequest, ValueRequestDTO>();

            CreateMap<BleConnectionImproveSmartSensorModel, SmartSensorBLEConnectionImproveValueModel>();

            CreateMap<SensorExtendedResponseDTO, SensorResponse>();
            CreateMap<DRAVEVIO.DataTransferObjects.Asset.AssetPropertyValueResponseDTO, AssetPropertyResponse>();
            CreateMap<DRAVEVIO.DataTransferObjects.SensorType.SensorTypeDTO, SensorTypeResponse>();
            CreateMap<SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();
            CreateMap<DRAVEVIO.DataTransferObjects.User.UserOrganizationResponseDTO, UserOrganizationResponse>();
            CreateMap<SensorSubscriptionDetailsResponseDTO, SensorSubscriptionDetailsResponse>();
            CreateMap<DataTransferObjects.Subscription.SubscriptionLevelDTO, SubscriptionLevel>();
        }
    }

    public class SensorApi : BaseApi<ISensorApi>
    {
        protected override Profile ProvideMapProfile()
        {
            return new SensorApiProfile();
        }

        public static IApiCall<bool> PostSensorFeatures(SensorFeatureRequest request)
        {
            // Runs when this method is called, before the call object exists, and replaces
            // Features on the caller's request object. For example, [Temperature,
            // BatteryPercentage] becomes [Temperature]. A null Features list throws here.
            request.Features = request.Features.Where(f => f.FeatureKey != "BatteryPercentage").ToList();

            return CreateSyncableApiCall<bool>(async () =>
            {
                var requestDTO = Map<SensorFeatureRequestDTO>(request);
                await Api.PostSensorFeaturesAsync(requestDTO);
                return true;

            }, new ChangeLog
            {
                Method = ChangeMethod.Add,
                Type = EntityType.SensorFeature,
                EntityId = request.UniqueId
            }, isolated: true);
        }

        public static IApiCall<SensorResponse> GetSensor(string sensorID, SensorType sensorType, string assetSerialNumber = null)
        {
            return CreateApiCall<SensorResponse>(async () =>
            {
                // The service takes the sensor type as its integer value; assetSerialNumber
                // defaults to null and is forwarded as is.
                var response = await Api.GetSensorAsync(sensorID, (int)sensorType, assetSerialNumber);
                return Map<SensorResponse>(response);
            });
        }

        public static IApiCall<SensorSubscriptionDetailsResponse> PostSensorSubscription(string activationCode, string sensorID)
        {
            return CreateApiCall<SensorSubscriptionDetailsResponse>(async () =>
            {
                var response = await Api.PostSensorSubscriptionAsync(activationCode, sensorID);
                return Map<SensorSubscriptionDetailsResponse>(response);
            });
        }

        public static IApiCall<bool> PostSensorAID(string sensorIdentifier, int sensorTypeID, string authenticationID)
        {
            return CreateSyncableApiCall<bool>(async () =>
            {
                // Encrypts only when an ID is present and sensorTypeID is 3. For any other type,
                // or a null ID, the value is sent unchanged, including null.
                if(authenticationID != null && sensorTypeID == 3)
                {
                    authenticationID = EncryptionHelper.Encrypt(authenticationID, "AUTHENTICATION_ID_KEY_PLACEHOLDER");
                }
                // The value is wrapped in a ValueRequest so it goes through the profile's
                // ValueRequest-to-DTO map.
                var model = Map<DataTransferObjects.ValueRequestDTO>(new ValueRequest() { value = authenticationID });
                await Api.PostSensorAuthenticationIDAsync(sensorIdentifier, sensorTypeID, model);
                return true;
            }, new ChangeLog
            {
                Method = ChangeMethod.Update,
                Type = EntityType.AuthenticationID,
                EntityId = sensorIdentifier
            }, isolated: true);
        }

        public static IApiCall<string> GetSensorPassKey(string sensorID, int sensorTypeID)
        {
            return CreateApiCall(async () =>
            {
                var encryptedKey = await Api.GetSensorPassKeyAsync(sensorID, sensorTypeID);
                // Strips any surrounding double-quote characters, so "\"abc\"" becomes "abc"; a
                // null key stays null because of the null-conditional call.
                encryptedKey = encryptedKey?.Trim('"');
                // A null or empty key is returned without being decrypted.
                if (string.IsNullOrEmpty(encryptedKey))
                {
                    return encryptedKey;
                }
                return EncryptionHelper.Decrypt(encryptedKey, "PASSKEY_KEY_PLACEHOLDER");
            }
            );
        }

        public static IApiCall<bool> RestoreSensorPassKey(string sensorIdentifier, int sensorTypeID, string passKey)
        {
            // Built outside the call so the change log can carry the sensor's identifier, passkey
            // and type key as its Parameter; the asset type is left Uninitialized.
            var sensor = new SensorInformation
            {
                AuthenticationPassKey = passKey,
                DeviceID = sensorIdentifier,
                SensorTypeKey = SensorTypeKey.New((SensorType)sensorTypeID, AssetTypeId.Uninitialized),
            };

            return CreateSyncableApiCall(async () =>
                {
                    //let the exceptions bubble up. this lets the sync subsystem know when to retry.
                    var encryptedKey = EncryptionHelper.Encrypt(passKey, "PASSKEY_KEY_PLACEHOLDER");
                    var model = Map<DataTransferObjects.ValueRequestDTO>(new ValueRequest { value = encryptedKey });
                    await Api.PostSensorPassKeyAsync(sensorIdentifier, sensorTypeID, model);
                    return true;
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Update,
                    Type = EntityType.Passkey,
                    EntityId = sensorIdentifier,
                    Parameter = sensor
                },
                isolated:true,
                stopOnFirstRequestFailure: true);
        }

        /// <summary>
        /// Encrypts and posts to the same endpoint as RestoreSensorPassKey, but as a plain call
        /// with no change log.
        /// </summary>
        public static IApiCall<bool> PostSensorPassKey(string sensorIdentifier, int sensorTypeID, string passKey)
        {
            return CreateApiCall(async () =>
            {
                var encryptedKey = EncryptionHelper.Encrypt(passKey, "PASSKEY_KEY_PLACEHOLDER");
                var model = Map<DataTransferObjects.ValueRequestDTO>(new ValueRequest { value = encryptedKey });
                await Api.PostSensorPassKeyAsync(sensorIdentifier, sensorTypeID, model);
                return true;
            });
        }
    }
}
