// Stand-in for the cloud service the app talks to (see the README): an ASP.NET Core server on this
// machine whose state lives in memory and starts from seed.json.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace CloudService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the server: --urls sets where it listens (127.0.0.1), --seed the seed file
        /// (default: seed.json beside the program); pictures go to the blob storage of the
        /// environment's DRAVEVIO_STORAGE_CONNECTION_STRING (default: the local emulator's).
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            builder.Services.AddSingleton(CloudState.Load(seedPath));
            builder.Services.AddSingleton(new PictureStorage(builder.Configuration["DRAVEVIO_STORAGE_CONNECTION_STRING"] ?? "UseDevelopmentStorage=true"));

            var app = builder.Build();
            SecurityRoutes.Map(app);
            var signedIn = app.MapGroup("").AddEndpointFilter(SecurityRoutes.RequireSession);
            UserRoutes.Map(signedIn);
            ConfigurationRoutes.Map(signedIn);
            PlantRoutes.Map(signedIn);
            AssetRoutes.Map(signedIn);
            SensorRoutes.Map(signedIn);
            EventLogRoutes.Map(signedIn);
            MeasurementRoutes.Map(signedIn);
            AppLogRoutes.Map(signedIn);
            return app;
        }
    }
}
