// Stand-in for the cloud service the app talks to (see the README): the signed-in user, their
// organizations and their profile (language, measurement units, notification and picture settings),
// joining, creating and converting organizations, and deleting the account. The refusals are the
// status codes the app's JoinOrganizationUseCase reads: 406 no such organization, 409 the name is
// taken or an administrator asks for a private organization, 412 the organization isn't private or
// the e-mail address is no member's of an organization.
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

            signedIn.MapPost("/Users/Organization/Join", (UserOrganizationRequestDTO request, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var organization = state.Organizations.FirstOrDefault(o => !o.IsPrivate && NameIs(o, request.organizationName));
                    return organization == null
                        ? SecurityRoutes.Error(StatusCodes.Status406NotAcceptable, "There is no such organization.")
                        : Join(state, SecurityRoutes.CurrentUser(context), organization);
                }
            });

            signedIn.MapPost("/Users/Organization/JoinByEmail", (UserOrganizationReferenceRequestDTO request, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var member = state.Users.FirstOrDefault(u => string.Equals(u.Email, request.emailAddress, StringComparison.OrdinalIgnoreCase));
                    var organization = state.Organizations.FirstOrDefault(o => o.OrganizationID == member?.OrganizationID && !o.IsPrivate);
                    return organization == null
                        ? SecurityRoutes.Error(StatusCodes.Status412PreconditionFailed, "The e-mail address is no member's of an organization.")
                        : Join(state, SecurityRoutes.CurrentUser(context), organization);
                }
            });

            signedIn.MapPost("/Users/Organization", (UserOrganizationRequestDTO request, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    if (string.IsNullOrWhiteSpace(request.organizationName) || state.Organizations.Any(o => NameIs(o, request.organizationName)))
                    {
                        return NameTaken();
                    }
                    var organization = new Organization { OrganizationID = CloudState.NextId(state.Organizations.Select(o => o.OrganizationID)), OrganizationName = request.organizationName };
                    state.Organizations.Add(organization);
                    return Join(state, SecurityRoutes.CurrentUser(context), organization);
                }
            });

            // The user's private organization becomes a public one of that name, assets and all.
            signedIn.MapPut("/Users/Organization/ConvertPrivate", (UserOrganizationRequestDTO request, HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var user = SecurityRoutes.CurrentUser(context);
                    var organization = state.Organizations.First(o => o.OrganizationID == user.OrganizationID);
                    if (!organization.IsPrivate)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status412PreconditionFailed, "The organization is not private.");
                    }
                    if (string.IsNullOrWhiteSpace(request.organizationName) || state.Organizations.Any(o => o != organization && NameIs(o, request.organizationName)))
                    {
                        return NameTaken();
                    }
                    organization.OrganizationName = request.organizationName;
                    organization.IsPrivate = false;
                    return Results.Ok(state.GetOrganization(organization.OrganizationID));
                }
            });

            // The user's own private organization, made the first time.
            signedIn.MapPost("/Users/Organization/JoinPrivate", (HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var user = SecurityRoutes.CurrentUser(context);
                    if (user.IsSuperAdmin)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status409Conflict, "An administrator cannot use a private organization.");
                    }
                    var organization = state.Organizations.FirstOrDefault(o => o.IsPrivate && user.OrganizationHistory.Contains(o.OrganizationID));
                    if (organization == null)
                    {
                        organization = new Organization { OrganizationID = CloudState.NextId(state.Organizations.Select(o => o.OrganizationID)), OrganizationName = $"{user.FirstName} {user.LastName} (private)", IsPrivate = true };
                        state.Organizations.Add(organization);
                    }
                    return Join(state, user, organization);
                }
            });

            // The account and its sessions end.
            signedIn.MapDelete("/Users", (HttpContext context, CloudState state) =>
            {
                lock (state)
                {
                    var user = SecurityRoutes.CurrentUser(context);
                    state.Users.Remove(user);
                    state.Sessions.RemoveAll(s => s.User == user);
                    return Results.Ok();
                }
            });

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

        private static bool NameIs(Organization organization, string name)
        {
            return string.Equals(organization.OrganizationName, name?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static IResult NameTaken()
        {
            return SecurityRoutes.Error(StatusCodes.Status409Conflict, "An organization of this name exists already.");
        }

        /// <summary>
        /// The user moves to the organization, which becomes the newest of their history.
        /// </summary>
        private static IResult Join(CloudState state, User user, Organization organization)
        {
            user.OrganizationID = organization.OrganizationID;
            user.OrganizationHistory.Remove(organization.OrganizationID);
            user.OrganizationHistory.Add(organization.OrganizationID);
            return Results.Ok(state.GetOrganization(organization.OrganizationID));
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
