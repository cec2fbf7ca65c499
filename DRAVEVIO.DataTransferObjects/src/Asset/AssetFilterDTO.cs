/*
 * Filter criteria made of four lists of integer IDs: organizations, plants, asset groups and asset
 * types.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetFilterDTO : BaseDTO
    {
        /// <summary>
        /// Every list starts out empty rather than null, so a new filter passes the Required
        /// checks, which reject only null, and can be added to straight away.
        /// </summary>
        public AssetFilterDTO()
        {
            Organizations = new List<int>();
            Plants = new List<int>();
            AssetGroups = new List<int>();
            AssetTypes = new List<int>();
        }

        [Required]
        public IList<int> Organizations { get; set; }

        [Required]
        public IList<int> Plants { get; set; }

        [Required]
        public IList<int> AssetGroups { get; set; }

        [Required]
        public IList<int> AssetTypes { get; set; }
    }
}
