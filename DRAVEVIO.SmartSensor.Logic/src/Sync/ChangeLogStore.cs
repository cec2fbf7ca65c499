/*
 * Keeps an in-memory list of pending change logs next to a fixed list of full-download Get
 * requests. Callers can add, remove and look up entries only in the pending list. GetChangeLogs
 * returns a fresh list with the pending entries first and the five Get entries last, so those Get
 * entries come back on every call.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public class ChangeLogStore
    {
        private readonly List<ChangeLog> _changeLogs;

        /// <summary>
        /// List of change logs that need a full update from the server
        /// </summary>
        private readonly List<ChangeLog> _masterChangeLogs;

        public ChangeLogStore()
        {
            _changeLogs = new List<ChangeLog>();

            // This order is the order in which the Get requests appear at the end of
            // GetChangeLogs: asset groups, asset types, plants, assets, then events.
            _masterChangeLogs = new List<ChangeLog>
            {
                new ChangeLog
                {
                    Type = EntityType.AssetGroup,
                    Method = ChangeMethod.Get
                },
                new ChangeLog
                {
                    Type = EntityType.AssetType,
                    Method = ChangeMethod.Get
                },
                new ChangeLog
                {
                    Type = EntityType.Plant,
                    Method = ChangeMethod.Get
                },
                new ChangeLog
                {
                    Type = EntityType.Asset,
                    Method = ChangeMethod.Get
                },
                new ChangeLog
                {
                    Type = EntityType.Events,
                    Method = ChangeMethod.Get
                }
            };
        }

        public IEnumerable<ChangeLog> GetChangeLogs()
        {
            // A new list is built on each call, so a caller that drains or changes the result
            // leaves the store untouched.
            var changelogs = new List<ChangeLog>();
            changelogs.AddRange(_changeLogs);
            changelogs.AddRange(_masterChangeLogs);

            return changelogs;
        }

        public void AddRange(IEnumerable<ChangeLog> items)
        {
            _changeLogs.AddRange(items);
        }

        public void Add(ChangeLog item)
        {
            _changeLogs.Add(item);
        }

        /// <summary>
        /// Remove and Contains go through List, so matching follows ChangeLog's Equals; Remove
        /// drops only the first match and does nothing when none matches.
        /// </summary>
        public void Remove(ChangeLog item)
        {
            _changeLogs.Remove(item);
        }

        public bool Contains(ChangeLog item)
        {
            return _changeLogs.Contains(item);
        }
    }
}
