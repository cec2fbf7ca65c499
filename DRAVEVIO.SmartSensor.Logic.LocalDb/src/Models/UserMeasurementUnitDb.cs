/*
 * Records the unit that a user profile uses for one measurement unit group, as a child of
 * UserProfileDb joined on UserProfileId. MeasurementUnitGroupID is a plain column with no foreign
 * key attribute.
 */
using SQLite;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserMeasurementUnitDb")]
    public class UserMeasurementUnitDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(UserProfileDb))]
        public int UserProfileId { get; set; }

        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        public string MeasurementUnitSymbol { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }
    }
}
