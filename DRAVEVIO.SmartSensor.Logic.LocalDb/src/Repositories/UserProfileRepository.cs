/*
 * Stores the user profile in local SQLite storage through SqlCascadeRepository and reads it back.
 * Both readers fetch every stored profile with GetAllAsync and use only the first one, so any
 * further rows are ignored.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class UserProfileRepository : SqlCascadeRepository<UserProfileResponse, UserProfileDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new UserProfileMapProfile();
        }

        /// <summary>
        /// Returns null when no profile is stored, since FirstOrDefault finds nothing in an empty
        /// result.
        /// </summary>
        public async Task<UserProfileResponse> GetUserProfileAsync()
        {
            var userProfile = await GetAllAsync();
            return userProfile.FirstOrDefault();
        }

        /// <summary>
        /// Reduced size yields ReducedSize; no stored profile or the flag off yields FullSize.
        /// </summary>
        public async Task<PictureSize> GetPreferredPictureSizeAsync()
        {
            var userProfile = await GetAllAsync();
            return (userProfile.FirstOrDefault()?.UseReducedSizeForPictures ?? false) ? PictureSize.ReducedSize: PictureSize.FullSize;
        }
    }


    /// <summary>
    /// Maps measurement units alongside the profile itself, with the same flag passed to
    /// CreateMapExt for both pairs.
    /// </summary>
    internal class UserProfileMapProfile : Profile
    {
        public UserProfileMapProfile()
        {
            this.CreateMapExt<UserMeasurementUnitResponse, UserMeasurementUnitDb>(true);
            this.CreateMapExt<UserProfileResponse, UserProfileDb>(true);
        }

    }
}
