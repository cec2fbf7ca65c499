// Stand-in for the cloud service the app talks to (see the README): plants (sites) of an
// organization, their health, new plants, and the plants near a position.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Plant;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class PlantRoutes
    {
        /// <summary>
        /// How far a plant may be from the position to be near it.
        /// </summary>
        private const double NearbyKilometres = 10;

        public static void Map(IEndpointRouteBuilder signedIn)
        {
            // No organization means the user's own.
            signedIn.MapGet("/Plants", (int? organizationId, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    return OfOrganization(state, organizationId, context).Select(p => p.ToResponse<PlantResponseDTO>(state)).ToList();
                }
            });

            // A plant's health is that of its worst asset.
            signedIn.MapGet("/Plants/WithHealth", (int? organizationId, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    return OfOrganization(state, organizationId, context).Select(p =>
                    {
                        var plant = p.ToResponse<PlantWithHealthResponseDTO>(state);
                        plant.healthStatus = state.Health(state.Assets.Where(a => a.PlantID == p.PlantID).Select(a => a.AssetID).ToList());
                        return plant;
                    }).ToList();
                }
            });

            // A plant added before (the same unique id, sent again by the app's sync) comes back as
            // it is.
            signedIn.MapPost("/Plants", (PlantAddRequestDTO request, HttpContext context, CloudState state) =>
            {
                if (string.IsNullOrWhiteSpace(request.plantName))
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The plant needs a name.");
                }
                lock (state)
                {
                    var plant = state.Plants.FirstOrDefault(p => p.UniqueID == request.uniqueID);
                    if (plant == null)
                    {
                        plant = new Plant
                        {
                            PlantID = CloudState.NextId(state.Plants.Select(p => p.PlantID)),
                            UniqueID = request.uniqueID,
                            OrganizationID = request.organizationID != 0 ? request.organizationID : SecurityRoutes.CurrentUser(context).OrganizationID,
                            PlantName = request.plantName,
                            PinNumber = request.pinNumber,
                            IndustryTypeID = request.industryTypeID,
                            Country = request.country,
                            City = request.city,
                            Address = request.address,
                            LocationLatitude = request.locationLatitude,
                            LocationLongitude = request.locationLongitude,
                            SiteIdentifier = request.siteIdentifier
                        };
                        state.Plants.Add(plant);
                    }
                    return Results.Ok(plant.ToResponse<PlantResponseDTO>(state));
                }
            });

            // The user's plants within NearbyKilometres of the position, nearest first.
            signedIn.MapGet("/Sites/Nearby", (string latitude, string longitude, HttpContext context, CloudState state) =>
            {
                if (!TryParse(latitude, longitude, out var here))
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The position is not valid.");
                }
                lock (state)
                {
                    return Results.Ok(OfOrganization(state, null, context)
                        .Select(p => (plant: p, distance: TryParse(p.LocationLatitude, p.LocationLongitude, out var there) ? Kilometres(here, there) : double.MaxValue))
                        .Where(p => p.distance <= NearbyKilometres)
                        .OrderBy(p => p.distance)
                        .Select(p => p.plant.ToResponse<PlantResponseDTO>(state)).ToList());
                }
            });
        }

        private static IEnumerable<Plant> OfOrganization(CloudState state, int? organizationId, HttpContext context)
        {
            var organization = organizationId ?? SecurityRoutes.CurrentUser(context).OrganizationID;
            return state.Plants.Where(p => p.OrganizationID == organization);
        }

        private static bool TryParse(string latitude, string longitude, out (double Latitude, double Longitude) position)
        {
            var valid = double.TryParse(latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out position.Latitude);
            return double.TryParse(longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out position.Longitude) && valid;
        }

        /// <summary>
        /// Great-circle distance (haversine) on a sphere of the earth's mean radius.
        /// </summary>
        private static double Kilometres((double Latitude, double Longitude) a, (double Latitude, double Longitude) b)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Radians(b.Latitude - a.Latitude) / 2), 2)
                + Math.Cos(Radians(a.Latitude)) * Math.Cos(Radians(b.Latitude)) * Math.Pow(Math.Sin(Radians(b.Longitude - a.Longitude) / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }
    }
}
