/*
 * Stores assets, measurement unit groups and change logs through the local database's
 * repositories, then reads them back both through the repositories and as raw rows straight from
 * the SQLite file via TestDatabase.Rows. Every test shares one database file, so rows from one
 * test stay visible to the others. The assertions therefore pick their own assets by unique ID,
 * or, after PutAfterCleanAsync, rely on the whole table having been replaced. NewAsset builds the
 * same shape every time, so child row counts follow from it: two properties, one measurement, one
 * picture, and one sensor with one feature and one property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.LocalDb
{
    /// <summary>
    /// The repositories of the local database on a real SQLite file, called as the app calls them.
    /// One class, so its tests run one after another on the one database.
    /// </summary>
    public class RepositoryTests
    {
        public RepositoryTests()
        {
            // Init has an empty body; calling it only makes the runtime run TestDatabase's static
            // constructor. That happens once per run, so every instance of this class works on the
            // same initialised file.
            TestDatabase.Init();
        }

        [Fact]
        public async Task AnAssetIsStoredAndReadBackWithItsSensorPropertiesAndPictures()
        {
            var repository = new AssetRepository();
            var asset = NewAsset("asset-1", 7);
            await repository.PutAsync(asset);

            // The asset list reads the assets of the organisation, the dashboard loads the details.
            var listed = (await repository.GetShrunkAssets(7)).Single(a => a.UniqueID == "asset-1");
            // The shrunk asset already carries the sensor identifier, "S-asset-1" from NewAsset,
            // before any detail is loaded.
            Assert.Equal("S-asset-1", listed.Sensor.SensorIdentifier);
            // Fills the listed object in place; the assertions below read the children from that
            // same instance.
            await repository.LoadAssetDetailAsync(listed);

            // Properties come back in the order they were stored, Power before Speed.
            Assert.Equal(new[] { "Power", "Speed" }, listed.AssetProperties.Select(p => p.AssetPropertyName));
            // Only Power has a measurement unit group, and its name round-trips with it.
            Assert.Equal("kW", listed.AssetProperties[0].MeasurementUnitGroup.MeasurementUnitGroupName);
            Assert.Equal("41.5", listed.Measurements.Single().MeasurementValue);
            Assert.Equal("1.2.0", listed.Sensor.Properties.Single().PropertyValue);
            // The feature was stored as the long 3 and must be read back as a long, not as text.
            Assert.Equal(3L, listed.Sensor.Features.Single().FeatureValue);
            Assert.Equal("pictures/asset-1.png", listed.AssetPictures.Single().PicturePath.Single().Path);
            Assert.Equal(new[] { "north" }, listed.Labels);

            // Stored again after an edit, the asset keeps only its new children.
            asset.AssetProperties.RemoveAt(1);
            // The same feature changes from a long to a string, and the second put must store it
            // that way.
            asset.Sensor.Features[0].FeatureValue = "high";
            await repository.PutAsync(asset);

            var found = await repository.FindAsync(a => a.UniqueID == "asset-1");
            // The removed Speed property is gone from the database, not just from the object.
            Assert.Equal("Power", found.AssetProperties.Single().AssetPropertyName);
            Assert.Equal("high", found.Sensor.Features.Single().FeatureValue);
            // There is still exactly one sensor row for the asset, so the second put replaced the
            // first sensor row rather than adding another.
            Assert.Single(TestDatabase.Rows<SensorDetailsResponseDb>(), s => s.AssetUniqueId == "asset-1");
        }

        [Fact]
        public async Task DeletingAnAssetRemovesItsChildren()
        {
            var repository = new AssetRepository();
            // Three assets are stored: asset-2 is deleted by object, asset-3 by key, and asset-4
            // stays to show that the deletes touch nothing else.
            var deleted = NewAsset("asset-2", 7);
            await repository.PutAsync(deleted);
            await repository.PutAsync(NewAsset("asset-3", 7));
            await repository.PutAsync(NewAsset("asset-4", 7));
            // Sensor row IDs are read before the delete because feature and property rows point at
            // their sensor by SensorId, not at the asset. They are checked against these IDs after
            // the sensor rows are gone.
            var sensorIds = TestDatabase.Rows<SensorDetailsResponseDb>()
                .Where(s => s.AssetUniqueId == "asset-2" || s.AssetUniqueId == "asset-3").Select(s => s.Id).ToList();

            // As DeleteAssetUseCase and TransferAssetUseCase delete them.
            await repository.DeleteAsync(deleted);
            // Deletes by the unique ID string alone, with no asset object.
            await repository.DeleteByKeyAsync("asset-3");

            Assert.Null(await repository.FindAsync(a => a.UniqueID == "asset-2"));
            Assert.Null(await repository.FindAsync(a => a.UniqueID == "asset-3"));
            var gone = new[] { "asset-2", "asset-3" };
            Assert.DoesNotContain(TestDatabase.Rows<AssetPropertyResponseDb>(), p => gone.Contains(p.AssetUniqueId));
            Assert.DoesNotContain(TestDatabase.Rows<AssetMeasurementResponseDb>(), m => gone.Contains(m.AssetUniqueId));
            Assert.DoesNotContain(TestDatabase.Rows<SensorDetailsResponseDb>(), s => gone.Contains(s.AssetUniqueId));
            // The sensor's own children go too, two levels below the asset.
            Assert.DoesNotContain(TestDatabase.Rows<SensorFeatureValueRequestDb>(), f => sensorIds.Contains(f.SensorId));
            Assert.DoesNotContain(TestDatabase.Rows<SensorPropertyValueResponseDb>(), p => sensorIds.Contains(p.SensorId));

            // asset-4 still has exactly what NewAsset gave it.
            var kept = await repository.FindAsync(a => a.UniqueID == "asset-4");
            Assert.Equal(2, kept.AssetProperties.Count);
            Assert.Single(kept.Sensor.Features);
        }

        [Fact]
        public async Task PutAfterCleanAsyncReplacesTheOldRows()
        {
            // The asset sync stores the server's assets in place of the old ones.
            var assets = new AssetRepository();
            await assets.PutAsync(NewAsset("old", 9));
            await assets.PutAfterCleanAsync(new[] { NewAsset("new-1", 9), NewAsset("new-2", 9) });

            // GetAllAsync reads every asset, so finding only the two new ones shows the clean
            // emptied the whole table, including assets other tests left.
            var stored = (await assets.GetAllAsync()).OrderBy(a => a.UniqueID).ToList();
            Assert.Equal(new[] { "new-1", "new-2" }, stored.Select(a => a.UniqueID));
            Assert.All(stored, a => Assert.Equal(2, a.AssetProperties.Count));
            Assert.All(stored, a => Assert.Single(a.Sensor.Features));
            // Two assets with two properties each give 4 property rows; any rows left over from
            // older assets would raise the count.
            Assert.Equal(4, TestDatabase.Rows<AssetPropertyResponseDb>().Count);
            Assert.Equal(2, TestDatabase.Rows<SensorDetailsResponseDb>().Count);

            // The configuration download stores the measurement units in place of the old ones.
            var units = new MeasurementUnitRepository();
            await units.PutAfterCleanAsync(new[] { NewUnitGroup(1, "°C", "°F"), NewUnitGroup(2, "kW") });
            // The second call holds only group 1 with the one unit K, so group 2 and the old °C
            // and °F units must all go.
            await units.PutAfterCleanAsync(new[] { NewUnitGroup(1, "K") });

            var group = (await units.GetAllAsync()).Single();
            Assert.Equal(new[] { "K" }, group.MeasurementUnits.Select(u => u.MeasurementUnitSymbol));
            // There is one unit row in the file itself, not only in what GetAllAsync returns.
            Assert.Single(TestDatabase.Rows<MeasurementUnitDb>());
        }

        [Fact]
        public async Task ChangeLogIdsAreGivenInOrder()
        {
            // The sync engine keeps each offline change in the log, and drops it once replayed.
            var repository = new ChangeLogRepository();
            var logs = new[] { "a", "b", "c" }
                .Select(id => new ChangeLog
                {
                    Method = ChangeMethod.Update,
                    Type = EntityType.Asset,
                    EntityId = id,
                    Parameter = new AssetPropertyResponse { AssetPropertyName = id }
                })
                .ToList();
            foreach (var log in logs)
            {
                await repository.PutAsync(log);
            }

            // PutAsync sets Id on the object it is given, and the IDs grow with each put.
            Assert.True(logs[0].Id < logs[1].Id && logs[1].Id < logs[2].Id);
            var stored = (await repository.GetAllAsync()).ToList();
            // GetAllAsync returns the logs in the order they were put.
            Assert.Equal(logs.Select(l => l.Id), stored.Select(l => l.Id));
            // The object parameter is read back as its concrete AssetPropertyResponse type,
            // holding the second log's value.
            Assert.Equal("b", Assert.IsType<AssetPropertyResponse>(stored[1].Parameter).AssetPropertyName);

            await repository.DeleteAsync(logs[1]);
            // Deleting the middle log leaves the other two in order with their IDs unchanged.
            Assert.Equal(new[] { logs[0].Id, logs[2].Id }, (await repository.GetAllAsync()).Select(l => l.Id));
        }

        /// <summary>
        /// All IDs derive from the unique ID: the device ID and sensor identifier are "S-" plus it,
        /// and the picture path sits under pictures/.
        /// </summary>
        private static AssetExtendedResponse NewAsset(string uniqueId, int organizationId)
        {
            return new AssetExtendedResponse
            {
                UniqueID = uniqueId,
                AssetName = "Pump " + uniqueId,
                DeviceID = "S-" + uniqueId,
                OrganizationID = organizationId,
                AssetType = AssetTypeId.Pump,
                SensorType = SensorType.SmartSensor,
                Labels = new List<string> { "north" },
                AssetPictures = new List<AssetPictureResponse>
                {
                    new AssetPictureResponse
                    {
                        UniqueId = "picture-" + uniqueId,
                        PictureType = AssetPictureType.AssetImage,
                        PicturePath = { new AssetPicturePath { Path = $"pictures/{uniqueId}.png", Size = PictureSize.Thumbnail } }
                    }
                },
                AssetProperties = new List<AssetPropertyResponse>
                {
                    new AssetPropertyResponse
                    {
                        // Power carries unit group 2 named kW; Speed has no group.
                        AssetPropertyName = "Power",
                        AssetPropertyValue = "7.5",
                        MeasurementUnitGroup = new MeasurementUnitGroup { MeasurementUnitGroupID = 2, MeasurementUnitGroupName = "kW" }
                    },
                    new AssetPropertyResponse { AssetPropertyName = "Speed", AssetPropertyValue = "1450" }
                },
                Measurements = new List<AssetMeasurementResponse>
                {
                    new AssetMeasurementResponse { MeasurementTypeCode = "TEMP", MeasurementValue = "41.5" }
                },
                Sensor = new SensorDetailsResponse
                {
                    SensorIdentifier = "S-" + uniqueId,
                    Features = new List<SensorFeatureValueRequest>
                    {
                        new SensorFeatureValueRequest { FeatureKey = "Range", FeatureValue = 3L, TimeStamp = new DateTime(2024, 5, 1) }
                    },
                    Properties = new List<SensorPropertyValueResponse>
                    {
                        new SensorPropertyValueResponse { PropertyKey = "FW", PropertyValue = "1.2.0" }
                    }
                }
            };
        }

        /// <summary>
        /// Builds one unit per given symbol; with no symbols the unit list is empty.
        /// </summary>
        private static MeasurementUnitGroupResponse NewUnitGroup(int id, params string[] symbols)
        {
            return new MeasurementUnitGroupResponse
            {
                MeasurementUnitGroupID = id,
                MeasurementUnitGroupName = "group " + id,
                MeasurementUnits = symbols.Select(s => new MeasurementUnitResponse { MeasurementUnitSymbol = s }).ToList()
            };
        }
    }
}
