// Stand-in for the cloud service the app talks to (see the README): the signed-in user, their
// organizations and their profile (language, measurement units, notification and picture settings).
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class UserRoutes
    {
        public static void Map(IEndpointRouteBuilder signedIn)
        {
            // An empty user name asks for the signed-in user.
            signedIn.MapGet("/Users", (string userName, HttpContext context, CloudState state) =>
            {
                var user = string.IsNullOrEmpty(userName)
                    ? SecurityRoutes.CurrentUser(context)
                    : state.Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such user.");
                }
                return Results.Ok(new UserResponseDTO
                {
                    userID = user.UserID,
                    userName = user.UserName,
                    firstName = user.FirstName,
                    lastName = user.LastName,
                    UserEmail = user.Email,
                    organization = state.GetOrganization(user.OrganizationID)
                });
            });

            signedIn.MapGet("/Security/UserInfo/{userName}", (string userName, HttpContext context, CloudState state) =>
            {
                var user = state.Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such user.");
                }
                var info = SecurityRoutes.ToLoginResponse(state, new Session { User = user });
                info.timestamp = null;
                info.expiration = null;
                return Results.Ok(info);
            });

            signedIn.MapGet("/Users/OrganizationHistory", (HttpContext context, CloudState state) =>
                SecurityRoutes.CurrentUser(context).OrganizationHistory.Select(state.GetOrganization).ToList());

            signedIn.MapGet("/UserProfile", (HttpContext context) => SecurityRoutes.CurrentUser(context).Profile);

            // Only what the request carries changes; a unit group is set to the unit of the asked
            // standard.
            signedIn.MapPut("/UserProfile", (UserProfileRequestDTO request, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var profile = SecurityRoutes.CurrentUser(context).Profile;
                    if (request.selectedLanguageCode != null)
                    {
                        var language = state.Languages.FirstOrDefault(l => l.languageCode == request.selectedLanguageCode);
                        if (language == null)
                        {
                            return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The language is not supported.");
                        }
                        profile.userLanguage = language;
                    }
                    foreach (var unit in request.userMeasurementUnits ?? new List<UserMeasurementUnitRequestDTO>())
                    {
                        SetUnit(state, profile, unit.measurementUnitGroupID, unit.measurementUnitStandard);
                    }
                    profile.disableNotifications = request.disableNotifications ?? profile.disableNotifications;
                    profile.useReducedSizeForPictures = request.useReducedSizeForPictures ?? profile.useReducedSizeForPictures;
                    return Results.Ok();
                }
            });

            signedIn.MapPut("/UserProfile/PreferredUnitStandard", (MeasurementUnitStandard standard, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var profile = SecurityRoutes.CurrentUser(context).Profile;
                    foreach (var group in state.MeasurementUnits)
                    {
                        SetUnit(state, profile, group.measurementUnitGroup.measurementUnitGroupID, standard);
                    }
                    return Results.Ok();
                }
            });
        }

        private static void SetUnit(CloudState state, UserProfileResponseDTO profile, int measurementUnitGroupID, MeasurementUnitStandard standard)
        {
            var group = state.MeasurementUnits.FirstOrDefault(g => g.measurementUnitGroup.measurementUnitGroupID == measurementUnitGroupID);
            var unit = group?.measurementUnits.FirstOrDefault(u => u.measurementUnitStandard == standard);
            if (unit == null)
            {
                return;
            }
            profile.userMeasurementUnits.Remove(profile.userMeasurementUnits.FirstOrDefault(u => u.measurementUnitGroupID == measurementUnitGroupID));
            profile.userMeasurementUnits.Add(new UserMeasurementUnitResponseDTO
            {
                measurementUnitGroupID = measurementUnitGroupID,
                measurementUnitGroupName = group.measurementUnitGroup.measurementUnitGroupName,
                measurementUnitStandard = standard,
                measurementUnitSymbol = unit.measurementUnitSymbol
            });
        }
    }
}
