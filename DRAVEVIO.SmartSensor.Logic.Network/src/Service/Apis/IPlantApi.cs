/*
 * Declares the plant endpoints for Refit, with the bearer header on each request.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Plant;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for plants.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IPlantApi
    {
        [Get("/Plants")]
        Task<List<PlantResponseDTO>> GetPlantListAsync([AliasAs("organizationId")] int? organizationId);

        /// <summary>
        /// Same query as GetPlantListAsync, but each plant in the answer carries its health.
        /// </summary>
        [Get("/Plants/WithHealth")]
        Task<List<PlantWithHealthResponseDTO>> GetPlantListWithHealthAsync([AliasAs("organizationId")] int? organizationId);

        /// <summary>
        /// The created plant comes back in the answer.
        /// </summary>
        [Post("/Plants")]
        Task<PlantResponseDTO> AddPlantAsync([Body] PlantAddRequestDTO request);
    }
}
