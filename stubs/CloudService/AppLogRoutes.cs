// Stand-in for the cloud service the app talks to (see the README): the logs and feedback the app
// sends, kept as they come.
using DRAVEVIO.DataTransferObjects.AppLog;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class AppLogRoutes
    {
        public static void Map(IEndpointRouteBuilder signedIn)
        {
            signedIn.MapPost("/AppLog", (AppLogRequestDTO request, CloudState state) =>
            {
                if (string.IsNullOrEmpty(request.deviceUID))
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The log has no device.");
                }
                lock (state)
                {
                    state.AppLogs.Add(request);
                }
                return Results.Ok();
            });
        }
    }
}
