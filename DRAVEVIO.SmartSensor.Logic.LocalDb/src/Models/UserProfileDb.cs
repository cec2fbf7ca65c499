/*
 * Local user profile row whose auto-incremented Id parents the UserMeasurementUnitDb rows. It
 * keeps the language as bytes of UserLanguageResponse, alongside a flag for reduced picture size.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserProfileDb")]
    public class UserProfileDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<UserMeasurementUnitDb> UserMeasurementUnits { get; set; }

        [Serialize(typeof(UserLanguageResponse))]
        public byte[] UserLanguage { get; set; }

        public bool UseReducedSizeForPictures { get; set; }
    }
}
