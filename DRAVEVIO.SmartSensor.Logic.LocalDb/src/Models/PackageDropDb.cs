/*
 * Root row of a package drop, whose Id SQLite sets on insert. That Id becomes the PackageDropId of
 * its asset type and configuration children, so any child inserted on its own needs the parent
 * inserted first. The industry type, manufacturer, shaft height, bearing and sensor type lists are
 * kept as bytes tagged with their list types.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("PackageDropDb")]
    public class PackageDropDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<PackageDropAssetTypeDb> AssetTypes { get; set; }

        [Serialize(typeof(List<IndustryType>))]
        public byte[] IndustryTypes { get; set; }

        [Serialize(typeof(List<Manufacturer>))]
        public byte[] Manufacturers { get; set; }

        [Serialize(typeof(List<ShaftHeight>))]
        public byte[] ShaftHeights { get; set; }

        [Serialize(typeof(List<Bearing>))]
        public byte[] Bearings { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<ConfigurationValueDb> Configurations { get; set; }

        [Serialize(typeof (List<SensorTypeResponse>))]
        public byte[] SensorTypes { get; set; }
    }
}
