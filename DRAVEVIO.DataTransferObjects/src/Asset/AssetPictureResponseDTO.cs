/*
 * Returns a picture's paths as a list of entries, each pairing a PictureSize with a path, plus a
 * timestamp that can be null.
 */
using System.Collections.Generic;
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPictureResponseDTO : AssetPictureBaseDTO
    {
        public IList<AssetPicturePathResponseDTO> picturePath { get; set; }

        public DateTime? timestamp { get; set; }
    }
}
