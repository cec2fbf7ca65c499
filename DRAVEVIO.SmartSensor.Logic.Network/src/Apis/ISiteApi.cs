/*
 * Declares a Refit client for the sites near a position, with a bearer authorization header,
 * returning a list of plant DTOs.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Plant;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Refit interface for sites near a location.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface ISiteApi
    {
        /// <summary>
        /// Neither coordinate is in the route, so Refit sends both as query-string values.
        /// </summary>
        [Get("/Sites/Nearby")]
        Task<List<PlantResponseDTO>> GetNearbySiteListAsync(string latitude, string longitude);
    }
}
