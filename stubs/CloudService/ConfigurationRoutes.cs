// Stand-in for the cloud service the app talks to (see the README): the reference data the app
// downloads after sign-in: the package drop and its asset types, measurement units and firmware.
using System.Linq;
using DRAVEVIO.DataTransferObjects.AssetType;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class ConfigurationRoutes
    {
        public static void Map(IEndpointRouteBuilder signedIn)
        {
            signedIn.MapGet("/AssetPackageDrop", (CloudState state) => state.PackageDrop);

            signedIn.MapGet("/AssetTypes", (CloudState state) =>
                state.PackageDrop.assetTypes.Select(t => new AssetTypeDTO { assetTypeID = t.assetTypeID, assetTypeName = t.assetTypeName }).ToList());

            signedIn.MapGet("/MeasurementUnits", (CloudState state) => state.MeasurementUnits);

            signedIn.MapGet("/Firmware", (int sensorTypeID, CloudState state) =>
                state.Firmware.Where(f => f.Summary.sensorType.sensorTypeID == sensorTypeID).Select(f => f.Summary).ToList());

            // An unknown firmware is a bad request: 404 would tell the app to update itself.
            signedIn.MapGet("/Firmware/Details", (int firmwareID, CloudState state) =>
            {
                var firmware = state.Firmware.FirstOrDefault(f => f.Summary.firmwareID == firmwareID);
                return firmware == null ? NoSuchFirmware() : Results.Ok(firmware.Details);
            });

            signedIn.MapGet("/Firmware/File", (int firmwareID, CloudState state) =>
            {
                var firmware = state.Firmware.FirstOrDefault(f => f.Summary.firmwareID == firmwareID);
                return firmware == null ? NoSuchFirmware() : Results.Ok(firmware.File);
            });
        }

        private static IResult NoSuchFirmware()
        {
            return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such firmware.");
        }
    }
}
