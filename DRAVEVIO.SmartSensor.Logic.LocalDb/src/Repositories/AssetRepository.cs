/*
 * Stores assets in a local SQLite database as flat rows in separate tables for the asset, its
 * properties, its measurements, its sensor, and the sensor's features and property values. The
 * rows are linked by the asset's UniqueID and the sensor's Id. A full reload replaces every table
 * at once and then raises clear and initialize events. Reads come in two steps: a light list with
 * only the sensor attached, then LoadAssetDetailAsync to fill in the rest on a chosen asset.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetRepository : SqlCascadeRepository<AssetExtendedResponse, AssetDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new AssetMapProfile();
        }

        /// <summary>
        /// Rows from all six tables are deleted before the insert, so assets absent from items
        /// disappear along with their children. Each child row is given its parent's key by hand
        /// before it is inserted.
        /// </summary>
        public override async Task PutAfterCleanAsync(IEnumerable<AssetExtendedResponse> items)
        {
            await InvokeQueryAsync(connection => {
                connection.DeleteAll<AssetDb>();
                connection.DeleteAll<AssetPropertyResponseDb>();
                connection.DeleteAll<AssetMeasurementResponseDb>();
                connection.DeleteAll<SensorDetailsResponseDb>();
                connection.DeleteAll<SensorFeatureValueRequestDb>();
                connection.DeleteAll<SensorPropertyValueResponseDb>();
                foreach (var item in MapUtils.Map<AssetDb>(items))
                {
                    connection.Insert(item);

                    item.AssetProperties?.Foreach(p =>
                    {
                        p.AssetUniqueId = item.UniqueID;
                        connection.Insert(p);
                    });
                    item.Measurements?.Foreach(p =>
                    {
                        p.AssetUniqueId = item.UniqueID;
                        connection.Insert(p);
                    });

                    // The sensor is inserted before its features and property values because they
                    // copy Sensor.Id as their key.
                    if (item.Sensor != null)
                    {
                        item.Sensor.AssetUniqueId = item.UniqueID;
                        connection.Insert(item.Sensor);
                        item.Sensor?.Features?.Foreach(p =>
                        {
                            p.SensorId = item.Sensor.Id;
                            connection.Insert(p);
                        });
                        item.Sensor?.Properties?.Foreach(p =>
                        {
                            p.SensorId = item.Sensor.Id;
                            connection.Insert(p);
                        });
                    }
                }
            }, nameof(PutAfterCleanAsync));

            // Clear is dispatched before Initialize so listeners drop the old state before
            // receiving the new items; both fire only after the query call has returned.
            DispatchModifyEvent(RepositoryModifyAction.Clear);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        public async Task<IList<AssetExtendedResponse>> GetShrunkAssets(int? organizationId)
        {
            IEnumerable<AssetExtendedResponse> result = null;

            await InvokeQueryAsync(connection => {
                var query = connection.Table<AssetDb>();

                // Soft-deleted assets are excluded.
                List<AssetDb> queryResult = query.Where(p => p.OrganizationID == organizationId && !p.IsDeleted).ToList();
                // All sensor rows are read once and matched in memory, so each asset gets the
                // first sensor whose AssetUniqueId equals its UniqueID; properties and
                // measurements are left unloaded.
                var sensors = connection.Table<SensorDetailsResponseDb>().ToList();
                queryResult.Foreach(p =>
                    p.Sensor = sensors.FirstOrDefault(s => s.AssetUniqueId == p.UniqueID));

                result = MapUtils.Map<AssetExtendedResponse>(queryResult);
            }, nameof(GetShrunkAssets));

            return new List<AssetExtendedResponse>(result);
        }

        public async Task LoadAssetDetailAsync(AssetExtendedResponse shrunkAsset)
        {
            await InvokeQueryAsync(connection => {
                AssetDb dbAsset = MapUtils.Map<AssetDb>(shrunkAsset);
                // GetChildren with recursive set reads the relationship tables into the mapped
                // copy. Only the three child collections are copied back, so the caller's object
                // is updated in place and its other fields keep their values.
                connection.GetChildren(dbAsset, true);
                AssetExtendedResponse loadedAsset = MapUtils.Map<AssetExtendedResponse>(dbAsset);
                shrunkAsset.AssetProperties = loadedAsset.AssetProperties;
                shrunkAsset.Measurements = loadedAsset.Measurements;
                shrunkAsset.Sensor = loadedAsset.Sensor;
            }, nameof(LoadAssetDetailAsync));
        }

        public async Task<IEnumerable<string>> GetSensorIdentifiers(int? organizationId)
        {
            IList<AssetExtendedResponse> shrinkedAssets = await GetShrunkAssets(organizationId);

            // Yields the DeviceID of each non-deleted asset in the organization, in the order
            // GetShrunkAssets returns them.
            return shrinkedAssets?.Select(a => a.DeviceID);
        }


        public async Task<AssetExtendedResponse> GetAssetById(int? assetId)
        {
            AssetExtendedResponse result = null;

            await InvokeQueryAsync(connection => {
                var query = connection.Table<AssetDb>();

                // ToList runs the query and FirstOrDefault picks the first match in memory; child
                // rows are not loaded.
                AssetDb queryResult = query.Where(p => p.AssetID == assetId && !p.IsDeleted).ToList().FirstOrDefault();

                result = MapUtils.Map<AssetExtendedResponse>(queryResult);
            }, nameof(GetAssetById));

            return result;
        }

        public async Task<AssetExtendedResponse> GetAssetBySensorIdentifier(string sensorIdentifier)
        {
            AssetExtendedResponse result = null;

            await InvokeQueryAsync(connection => {
                var query = connection.Table<AssetDb>();

                // The identifier is matched against the asset's DeviceID column, not against the
                // sensor table.
                AssetDb queryResult = query.Where(p => p.DeviceID.Equals(sensorIdentifier) && !p.IsDeleted)
                    .ToList().FirstOrDefault();

                result = MapUtils.Map<AssetExtendedResponse>(queryResult);
            }, nameof(GetAssetBySensorIdentifier));


            return result;
        }

        public async Task SaveSensorSubscriptionAsync(SensorDetailsResponse sensor)
        {
            await InvokeQueryAsync(connection => {
                // If no stored sensor has this identifier, nothing is written. Otherwise only
                // Subscription is taken from the mapped input, so every other stored column keeps
                // its value.
                var dbSensor = connection.Find<SensorDetailsResponseDb>(p => p.SensorIdentifier == sensor.SensorIdentifier);
                if (dbSensor != null)
                {
                    var mappedSensor = MapUtils.Map<SensorDetailsResponseDb>(sensor);
                    dbSensor.Subscription = mappedSensor.Subscription;

                    connection.Update(dbSensor);
                }

            }, nameof(SaveSensorSubscriptionAsync));
        }
    }

    /// <summary>
    /// Registers the map pairs between each response type and its database row type used by this
    /// repository.
    /// </summary>
    class AssetMapProfile : Profile
    {
        public AssetMapProfile()
        {
            // Features are mapped by SensorFeatureMapProfile, through a dedicated converter.
            this.CreateMapExt<SensorPropertyValueResponse, SensorPropertyValueResponseDb>(true);
            this.CreateMapExt<AssetExtendedResponse, AssetDb>(true);
            this.CreateMapExt<AssetPropertyResponse, AssetPropertyResponseDb>(true);
            this.CreateMapExt<AssetMeasurementResponse, AssetMeasurementResponseDb>(true);
            this.CreateMapExt<SensorDetailsResponse, SensorDetailsResponseDb>(true);
        }
    }
}
