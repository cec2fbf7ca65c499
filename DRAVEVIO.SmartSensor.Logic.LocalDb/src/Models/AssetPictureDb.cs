/*
 * Stores the picture paths of one picture entry under a caller-supplied string UniqueId. The path
 * list is kept as bytes tagged IList<AssetPicturePath>, and PictureType is stored as its enum
 * integer.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetPictureDb")]
    public class AssetPictureDb
    {
        [PrimaryKey]
        public string UniqueId { get; set; }

        [Serialize(typeof(IList<AssetPicturePath>))]
        public byte[] PicturePath { get; set; }

        public AssetPictureType PictureType { get; set; }
    }
}
