/*
 * Stores one trend entry of a MeasurementDataDb record, linked by MeasurementDataUniqueId to that
 * record's string key, with trend values and start/stop data as bytes.
 */
using System;
using System.Collections.Generic;
using SQLite;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementTrendDataDb")]
    public class MeasurementTrendDataDb
    {
        /// <summary>
        /// This key is not auto-incremented, so each trend row needs its own distinct string before
        /// it is inserted.
        /// </summary>
        [PrimaryKey]
        public string UniqueID { get; set; }

        [ForeignKey(typeof(MeasurementDataDb))]
        public string MeasurementDataUniqueId { get; set; }

        public DateTime MeasurementCreatedOn { get; set; }

        [Serialize(typeof(List<MeasurementDataField>))]
        public byte[] TrendValues { get; set; }

        [Serialize(typeof(List<AssetStartStopData>))]
        public byte[] StartStopData { get; set; }
    }
}
