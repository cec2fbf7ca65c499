/*
 * Maps asset groups between the API response shape and the local database record, in both
 * directions. The response nests organization data in a UserOrganizationResponse, while the
 * database record stores the same three values as flat columns. The first map flattens them on the
 * way in, and the second rebuilds the nested object on the way out.
 */
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    /// <summary>
    /// AssetGroup map profile.
    /// </summary>
    internal class AssetGroupMapProfile : Profile
    {
        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetGroupMapProfile" /> class.
        /// </summary>
        public AssetGroupMapProfile()
        {
            // Copies the ID, name and private flag from the nested Organization into same-named
            // columns on the database record.
            this.CreateMapExt<AssetGroupResponse, AssetGroupDb>(false)
                .ForMember(p => p.OrganizationID, c => c.MapFrom(p => p.Organization.OrganizationID))
                .ForMember(p => p.OrganizationName, c => c.MapFrom(p => p.Organization.OrganizationName))
                .ForMember(p => p.IsPrivateOrgarnization, c => c.MapFrom(p => p.Organization.IsPrivateOrgarnization));

            // Always builds a new organization object from the stored columns, so a mapped
            // response has a non-null Organization even when those columns hold default values.
            this.CreateMapExt<AssetGroupDb, AssetGroupResponse>(false)
                .ForMember(p => p.Organization, c => c.MapFrom(p =>
                    new UserOrganizationResponse
                    {
                        OrganizationID = p.OrganizationID,
                        OrganizationName = p.OrganizationName,
                        IsPrivateOrgarnization = p.IsPrivateOrgarnization
                    }));
        }

        #endregion Public methods
    }
}
