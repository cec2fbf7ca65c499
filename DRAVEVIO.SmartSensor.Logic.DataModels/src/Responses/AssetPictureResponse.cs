/*
 * Plain data for one asset picture: its id, its picture type, an optional timestamp and its list
 * of paths.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;
    using System.Collections.Generic;
    using Enums;

    public class AssetPictureResponse
    {
        public string UniqueId { get; set; }

        public AssetPictureType PictureType { get; set; }

        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Initialized to an empty list, so it stays non-null until null is assigned.
        /// </summary>
        public IList<AssetPicturePath> PicturePath { get; set; } = new List<AssetPicturePath>();
    }
}
