/*
 * Declares the sensor endpoints that Refit turns into HTTP requests, each sent with the bearer
 * header.
 */
#region Using Directives

using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Sensor;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis.Service
{
    /// <summary>
    /// Refit interface for sensors: their features, subscription and secrets.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface ISensorApi
    {
        [Post("/Sensors/Features")]
        Task PostSensorFeaturesAsync([Body] SensorFeatureRequestDTO request);

        /// <summary>
        /// sensorID fills the path; sensorTypeID and assetSerialNumber, not in the template, go
        /// into the query string.
        /// </summary>
        [Get("/Sensors/{sensorID}")]
        Task<SensorExtendedResponseDTO> GetSensorAsync(string sensorID, int sensorTypeID, string assetSerialNumber);

        /// <summary>
        /// The activation code travels as a query parameter, not in a body, while sensorID fills
        /// the path.
        /// </summary>
        [Post("/Sensors/{sensorID}/Subscription")]
        Task<SensorSubscriptionDetailsResponseDTO> PostSensorSubscriptionAsync(string activationCode, string sensorID);

        /// <summary>
        /// The value goes as the JSON body while the sensor type goes in the query;
        /// PostSensorPassKeyAsync follows the same shape.
        /// </summary>
        [Post("/Sensors/{sensorIdentifier}/AuthenticationID")]
        Task PostSensorAuthenticationIDAsync(string sensorIdentifier, int sensorTypeID, [Body] ValueRequestDTO value);

        /// <summary>
        /// The encrypted pass key comes back as the raw body.
        /// </summary>
        [Get("/Sensors/{sensorID}/PassKey")]
        Task<string> GetSensorPassKeyAsync(string sensorID, int sensorTypeID);

        [Post("/Sensors/{sensorIdentifier}/PassKey")]
        Task PostSensorPassKeyAsync(string sensorIdentifier, int sensorTypeID, [Body] ValueRequestDTO value);
    }
}
