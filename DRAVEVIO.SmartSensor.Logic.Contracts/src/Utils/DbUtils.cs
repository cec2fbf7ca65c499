using System;
using System.Security.Cryptography;
using System.Text;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Helpers for stored records.
    /// </summary>
    public static class DbUtils
    {
        /// <summary>
        /// A unique id for a measurement of an asset, the same each time for the same asset and
        /// time, so a measurement read twice is stored once.
        /// </summary>
        public static string GenerateUid(string assetUniqueId, long timestamp)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes($"{assetUniqueId}/{timestamp}"))).ToString();
        }
    }
}
