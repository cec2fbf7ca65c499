/*
 * Maps a change log to a ChangeLogTask by its Method and Type. The static table pairs each task
 * with a template that holds only those two fields. FindTask searches the table for a matching
 * template; EntityId, Parameter and any other fields play no part.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Utils
{
    public class ChangeLogTraslator
    {
        /// <summary>
        /// Each Method and Type pair appears once here, so at most one entry can match, and the
        /// table's enumeration order does not affect FindTask.
        /// </summary>
        static readonly Dictionary<ChangeLogTask, ChangeLog> _changeLogTasks = new Dictionary<ChangeLogTask, ChangeLog>()
        {
            { ChangeLogTask.AddPlant, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.Plant} },
            { ChangeLogTask.AddEvent, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.Events} },
            { ChangeLogTask.AddAsset, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.Asset} },
            { ChangeLogTask.AddSensorFeature, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.SensorFeature} },
            { ChangeLogTask.AddMeasurement, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.Measurement} },
            { ChangeLogTask.AddLogReport, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.LogReport} },
            { ChangeLogTask.AddPicture, new ChangeLog() {Method = ChangeMethod.Add, Type = EntityType.Picture} },

            { ChangeLogTask.UpdateAsset, new ChangeLog() {Method = ChangeMethod.Update, Type = EntityType.Asset} },
            { ChangeLogTask.UpdateFavorite, new ChangeLog() {Method = ChangeMethod.Update, Type = EntityType.Favorite} },
            { ChangeLogTask.UpdateProfile, new ChangeLog() {Method = ChangeMethod.Update, Type = EntityType.Profile} },
            { ChangeLogTask.UpdateAID, new ChangeLog() {Method = ChangeMethod.Update, Type = EntityType.AuthenticationID} },
            { ChangeLogTask.UpdatePasskey, new ChangeLog() {Method = ChangeMethod.Update, Type = EntityType.Passkey} },

            { ChangeLogTask.DeleteAsset, new ChangeLog() {Method = ChangeMethod.Delete, Type = EntityType.Asset} },
            { ChangeLogTask.DeletePicture, new ChangeLog() {Method = ChangeMethod.Delete, Type = EntityType.Picture} },

            { ChangeLogTask.GetPlant, new ChangeLog() {Method = ChangeMethod.Get, Type = EntityType.Plant} },
            { ChangeLogTask.GetAssets, new ChangeLog() {Method = ChangeMethod.Get, Type = EntityType.Asset} },
            { ChangeLogTask.GetAssetGroups, new ChangeLog() {Method = ChangeMethod.Get, Type = EntityType.AssetGroup} },
            { ChangeLogTask.GetAssetTypes, new ChangeLog() {Method = ChangeMethod.Get, Type = EntityType.AssetType} },
            { ChangeLogTask.GetEvents, new ChangeLog() {Method = ChangeMethod.Get, Type = EntityType.Events} }
        };

        /// <summary>
        /// Example: Method Get with Type Asset matches the GetAssets entry. Method Delete with Type
        /// Plant matches nothing and returns AddPlant, the same result as a real plant add.
        /// </summary>
        public static ChangeLogTask FindTask(ChangeLog changeLog)
        {
            // A linear scan over all 19 entries on each call; the query is deferred, so it runs
            // once for Any and again for First.
            var tasks = _changeLogTasks.Where(log => log.Value.Method == changeLog.Method && log.Value.Type == changeLog.Type);

            return tasks.Any() ? tasks.First().Key : ChangeLogTask.AddPlant;
        }
    }
}
