// Stand-in for the cloud service the app talks to (see the README): device registration, sign-in,
// session refresh, the server clock and the app version check, and the session every other call
// needs. Errors carry {message}, which the app shows; the status codes are those the app reads
// (the app's Utils/ErrorUtils.cs: 401 not signed in, 410 session expired, 404 app update required).
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.User;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class SecurityRoutes
    {
        public static void Map(IEndpointRouteBuilder app)
        {
            app.MapPost("/Device", (DeviceRegisterRequestDTO device, CloudState state) =>
            {
                lock (state)
                {
                    state.Devices[device.deviceUID] = device;
                }
                return Results.Ok();
            });

            app.MapGet("/Device/LatestAppVersion", (string platform, string currentAppVersion, CloudState state) =>
            {
                var latest = state.AppVersions.FirstOrDefault(v => string.Equals(v.Platform, platform, StringComparison.OrdinalIgnoreCase));
                var hasUpdate = latest != null && Version.TryParse(currentAppVersion, out var current) && Version.Parse(latest.Version) > current;
                return new ApplicationUpdateResponseDTO { hasUpdate = hasUpdate, applicationUrl = hasUpdate ? latest.ApplicationUrl : null };
            });

            app.MapPost("/Security/GrantWithPassword", (DeviceLoginRequestDTO login, CloudState state) =>
            {
                lock (state)
                {
                    var user = state.Users.FirstOrDefault(u => string.Equals(u.UserName, login.username, StringComparison.OrdinalIgnoreCase));
                    if (user == null || user.Password != login.password)
                    {
                        return Error(StatusCodes.Status401Unauthorized, "The user name or password is incorrect.");
                    }
                    return Results.Ok(ToLoginResponse(state, state.StartSession(user, login.deviceUID)));
                }
            });

            // A refresh token is good for one refresh, from the device it was given to.
            app.MapPost("/Security/GrantRefresh", (TokenRefreshDTO refresh, CloudState state) =>
            {
                lock (state)
                {
                    var session = state.Sessions.FirstOrDefault(s => s.RefreshToken == refresh.refreshToken && s.DeviceUid == refresh.deviceUID);
                    if (session == null)
                    {
                        return Error(StatusCodes.Status401Unauthorized, "The refresh token is not valid for this device.");
                    }
                    state.Sessions.Remove(session);
                    return Results.Ok(ToLoginResponse(state, state.StartSession(session.User, session.DeviceUid)));
                }
            });

            app.MapGet("/Security/UTCTime", () => new UTCTimeStampResponseDTO { UTCTime = DateTime.UtcNow });
        }

        /// <summary>
        /// Lets a call through only with the bearer token of a session that hasn't expired; the
        /// session's user is then in HttpContext.Items["User"].
        /// </summary>
        public static async ValueTask<object> RequireSession(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
        {
            var state = context.HttpContext.RequestServices.GetService(typeof(CloudState)) as CloudState;
            var header = context.HttpContext.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ") ? header.Substring("Bearer ".Length).Trim() : null;
            Session session;
            lock (state)
            {
                session = state.Sessions.FirstOrDefault(s => s.AuthToken == token);
            }
            if (session == null)
            {
                return Error(StatusCodes.Status401Unauthorized, "Please sign in.");
            }
            if (session.Expiration <= DateTime.UtcNow)
            {
                return Error(StatusCodes.Status410Gone, "The session has expired.");
            }
            context.HttpContext.Items["User"] = session.User;
            return await next(context);
        }

        public static User CurrentUser(HttpContext context)
        {
            return (User)context.Items["User"];
        }

        public static IResult Error(int statusCode, string message)
        {
            return Results.Json(new { message }, statusCode: statusCode);
        }

        public static LoginResponseDTO ToLoginResponse(CloudState state, Session session)
        {
            var user = session.User;
            var organization = state.GetOrganization(user.OrganizationID);
            return new LoginResponseDTO
            {
                userID = user.UserID,
                timestamp = DateTime.UtcNow,
                authToken = session.AuthToken,
                refreshToken = session.RefreshToken,
                expiration = session.Expiration,
                organizationID = organization.organizationID,
                isPrivateOrganization = organization.isPrivateOrgarnization,
                organizationName = organization.organizationName,
                isSuperAdmin = user.IsSuperAdmin,
                firstName = user.FirstName,
                lastName = user.LastName,
                userRegistrationType = user.UserRegistrationType
            };
        }
    }
}
