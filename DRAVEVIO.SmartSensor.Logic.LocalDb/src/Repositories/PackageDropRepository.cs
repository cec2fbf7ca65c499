/*
 * Keeps one package drop in local SQLite storage across four tables: the drop, its asset types,
 * their asset properties and configuration values. PutAfterCleanAsync empties all four tables,
 * inserts the new drop with its children linked by ID, then raises Clear and Initialize events.
 * Readers query through InvokeQueryAsync and write their answer into a captured local; most of
 * them return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PackageDropRepository : SqlCascadeRepository<PackageDrop, PackageDropDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new PackageDropMapProfile();
        }

        public override async Task PutAfterCleanAsync(PackageDrop item)
        {
            await InvokeQueryAsync(connection =>
            {
                // All four tables are emptied first so that child rows from the previous drop
                // cannot stay beside the new one.
                connection.DeleteAll<PackageDropDb>();
                connection.DeleteAll<PackageDropAssetTypeDb>();
                connection.DeleteAll<PackageDropAssetPropertyDb>();
                connection.DeleteAll<ConfigurationValueDb>();

                // The parent is inserted before its children because each child copies dbItem.Id
                // into PackageDropId.
                var dbItem = item.Map<PackageDropDb>();
                connection.Insert(dbItem);

                dbItem.AssetTypes?.Foreach(p =>
                {
                    p.PackageDropId = dbItem.Id;
                    connection.Insert(p);

                    // Asset properties are tied to their asset type by AssetTypeID rather than to
                    // the drop.
                    p.AssetProperties?.Foreach(p2 =>
                    {
                        p2.AssetTypeID = p.AssetTypeID;
                        connection.Insert(p2);
                    });
                });

                dbItem.Configurations?.Foreach(p =>
                {
                    p.PackageDropId = dbItem.Id;
                    connection.Insert(p);
                });
            });

            // Events fire only after the query delegate has been awaited: listeners first see
            // Clear, then Initialize with the new item.
            DispatchModifyEvent(RepositoryModifyAction.Clear);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
        }

    

        public async Task<IEnumerable<PackageDropAssetProperty>> GetEnabledAssetPropertiesAsync(AssetTypeId assetTypeId)
        {
            IEnumerable<PackageDropAssetProperty> result = null;
            await InvokeQueryAsync(connection =>
            {
                var table = connection.Table<PackageDropAssetPropertyDb>();
                // Enum values are compared as ints on both sides; only rows flagged IsEnabled for
                // that asset type are kept.
                var enabled = table.Where(p => (int)p.AssetTypeID == (int)assetTypeId && p.IsEnabled);
                if (enabled != null)
                    result = enabled.Map<PackageDropAssetProperty>();
            });

            return result;
        }

        public async Task<IEnumerable<EventLogSubTypeResponse>> GetEventSubTypes(AssetTypeId assetTypeId, EventLogType eventLogType)
        {

            List<EventLogSubTypeResponse> result = null;
            await InvokeQueryAsync(connection =>
            {
                var table = connection.Table<PackageDropAssetTypeDb>();
                // When no row has this asset type, the delegate returns early and result keeps its
                // initial null.
                var enabled = table.FirstOrDefault(p => (int)p.AssetTypeID == (int)assetTypeId);
                if (enabled == null)
                    return;
                PackageDropAssetType assetTypeDto = enabled.Map<PackageDropAssetType>();
                // TryGetValue sets result to null when the dictionary has no entry for
                // eventLogType.
                assetTypeDto.EventLogSubTypes.TryGetValue(eventLogType, out result);
            });

            return result;
        }

        public async Task<string> GetAssetTypeName(AssetTypeId assetTypeId)
        {
            string assetTypeName = null;
            await InvokeQueryAsync(connection =>
            {
                var table = connection.Table<PackageDropAssetTypeDb>();
                assetTypeName = table.FirstOrDefault(p => (int)p.AssetTypeID == (int)assetTypeId)?.AssetTypeName;
            });

            return assetTypeName;
        }

        /// <summary>
        /// Any value that Convert.ToBoolean rejects reads as disabled: a missing value (null) gives
        /// false, the string "True" gives true, and the string "1" throws FormatException and is
        /// caught as false.
        /// </summary>
        public async Task<bool> IsAppConfigurationEnabled(AppConfigKey type)
        {
            var value = await GetAppConfigurationValue(type);
            try
            {
                return Convert.ToBoolean(value);
            }
            catch
            {
                return false;
            }
        }

        public async Task<SensorTypeResponse> GetSensorTypeAsync(SensorType sensorTypeId)
        {
            SensorTypeResponse sensorType = null;
            await InvokeQueryAsync(connection =>
            {
                var table = connection.Table<PackageDropDb>();
                // Only the first stored drop is read, which matches PutAfterCleanAsync keeping one
                // drop at a time.
                var result = table.FirstOrDefault()?.Map<PackageDrop>();
                sensorType = result?.SensorTypes?.FirstOrDefault(p => p.SensorTypeId == sensorTypeId);
            });

            return sensorType;
        }

        public async Task<ConfigurationProfile> GetConfigurationProfileAsync(SensorTypeKey sensorTypeKey)
        {
            var sensorType = await GetSensorTypeAsync(sensorTypeKey.SensorType);
            return sensorType?.ConfigurationProfiles?.FirstOrDefault(p => p.AssetTypeId == sensorTypeKey.AssetType);
        }

        private async Task<object> GetAppConfigurationValue(AppConfigKey type)
        {
            object value = null;
            await InvokeQueryAsync(connection =>
            {
                var table = connection.Table<ConfigurationValueDb>();
                // The first row whose Type equals the key as an int wins; its Value is mapped
                // through ConfigurationValue and returned boxed as object, or null if the row is
                // missing.
                var result = table.FirstOrDefault(p => (int)p.Type == (int)type);
                var configurationValue = result?.Map<ConfigurationValue>();
                value = configurationValue?.Value;
            });

            return value;
        }

    }

    /// <summary>
    /// Registers the drop and its three child types against their table rows; the repository maps
    /// these pairs in both directions.
    /// </summary>
    internal class PackageDropMapProfile : Profile
    {
        public PackageDropMapProfile()
        {
            this.CreateMapExt<PackageDrop, PackageDropDb>(true);
            this.CreateMapExt<PackageDropAssetType, PackageDropAssetTypeDb>(true);
            this.CreateMapExt<PackageDropAssetProperty, PackageDropAssetPropertyDb>(true);
            this.CreateMapExt<ConfigurationValue, ConfigurationValueDb>(true);
        }
    }

  }
