// Stand-in for the cloud service the app talks to (see the README): the server's state, held in
// memory. It starts from the seed file; devices and sessions are added as the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.User;

namespace CloudService
{
    public class CloudState
    {
        #region Seed

        public int TokenLifetimeMinutes { get; set; }

        public List<Organization> Organizations { get; set; }

        public List<User> Users { get; set; }

        public List<UserLanguageResponseDTO> Languages { get; set; }

        public List<AppVersion> AppVersions { get; set; }

        public List<MeasurementUnitGroupResponseDTO> MeasurementUnits { get; set; }

        public PackageDropDTO PackageDrop { get; set; }

        public List<Firmware> Firmware { get; set; }

        #endregion

        #region Added while running

        public Dictionary<string, DeviceRegisterRequestDTO> Devices { get; } = new Dictionary<string, DeviceRegisterRequestDTO>();

        public List<Session> Sessions { get; } = new List<Session>();

        #endregion

        public static CloudState Load(string seedPath)
        {
            return JsonSerializer.Deserialize<CloudState>(File.ReadAllText(seedPath), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        /// <summary>
        /// A new session of the user on the device: fresh tokens, valid for the seed's token lifetime.
        /// </summary>
        public Session StartSession(User user, string deviceUid)
        {
            var session = new Session
            {
                User = user,
                DeviceUid = deviceUid,
                AuthToken = Guid.NewGuid().ToString("N"),
                RefreshToken = Guid.NewGuid().ToString("N"),
                Expiration = DateTime.UtcNow.AddMinutes(TokenLifetimeMinutes)
            };
            Sessions.Add(session);
            return session;
        }

        public UserOrganizationResponseDTO GetOrganization(int organizationID)
        {
            var organization = Organizations.First(o => o.OrganizationID == organizationID);
            return new UserOrganizationResponseDTO
            {
                organizationID = organization.OrganizationID,
                organizationName = organization.OrganizationName,
                isPrivateOrgarnization = organization.IsPrivate
            };
        }
    }

    public class Organization
    {
        public int OrganizationID { get; set; }

        public string OrganizationName { get; set; }

        public bool IsPrivate { get; set; }
    }

    public class User
    {
        public int UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public bool IsSuperAdmin { get; set; }

        public UserRegistrationType UserRegistrationType { get; set; }

        public int OrganizationID { get; set; }

        /// <summary>
        /// Organizations the user has belonged to, the current one included.
        /// </summary>
        public List<int> OrganizationHistory { get; set; }

        public UserProfileResponseDTO Profile { get; set; }
    }

    public class AppVersion
    {
        public string Platform { get; set; }

        public string Version { get; set; }

        public string ApplicationUrl { get; set; }
    }

    /// <summary>
    /// A firmware as listed, its details and its file.
    /// </summary>
    public class Firmware
    {
        public FirmwareResponseDTO Summary { get; set; }

        public FirmwareDetailsResponseDTO Details { get; set; }

        public FirmwareFileResponseDTO File { get; set; }
    }

    public class Session
    {
        public User User { get; set; }

        public string DeviceUid { get; set; }

        public string AuthToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime Expiration { get; set; }
    }
}
