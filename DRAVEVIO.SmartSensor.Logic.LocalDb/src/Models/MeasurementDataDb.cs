/*
 * Holds one measurement record of an asset under a caller-supplied UniqueID. Cumulative values are
 * kept as bytes of List<MeasurementDataField>, and trend entries are stored as
 * MeasurementTrendDataDb child rows.
 */
using System;
using System.Collections.Generic;
using SQLite;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementDataDb")]
    public class MeasurementDataDb
    {
        [PrimaryKey]
        public string UniqueID { get; set; }

        public int AssetID { get; set; }

        public string AssetUniqueID { get; set; }

        public DateTime MeasurementTakenOn { get; set; }

        public string FirmwareVersion { get; set; }

        public string ApplicationVersion { get; set; }

        [Serialize(typeof(List<MeasurementDataField>))]
        public byte[] CumulativeData { get; set; }

        /// <summary>
        /// Joined on MeasurementTrendDataDb.MeasurementDataUniqueId. The cascade lets insert, read
        /// and delete with children handle the trend rows together with this record.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<MeasurementTrendDataDb> TrendData { get; set; }
    }
}
