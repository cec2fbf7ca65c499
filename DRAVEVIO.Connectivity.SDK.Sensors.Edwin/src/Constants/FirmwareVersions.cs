/*
 * Orders firmware version strings by plain string comparison, not by numeric parts, and keeps one
 * known version as a constant.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    public class FirmwareVersions
    {
        public static EdwinVersion Ver2019_04_03_2 { get; } = new EdwinVersion("2019.04.03.2");
    }

    public class EdwinVersion : IComparable<EdwinVersion>
    {
        private readonly string _version;

        public EdwinVersion(string version)
        {
            _version = version;
        }
        
        /// <summary>
        /// A null own version sorts below anything. Otherwise the strings compare character by
        /// character, so "2019.04.03.2" ranks above "2019.04.03.10" because '2' beats '1'.
        /// </summary>
        public int CompareTo(EdwinVersion other)
        {
            if (_version == null)
            {
                return -1;
            }

            return _version.CompareTo(other._version);
        }
        
        public static bool operator >=(EdwinVersion v1, EdwinVersion v2)
        {
            return v1.CompareTo(v2) >= 0;
        }
        
        public static bool operator <=(EdwinVersion v1, EdwinVersion v2)
        {
            return v1.CompareTo(v2) <= 0;
        }
        
        /// <summary>
        /// Lets a plain string stand on either side of &gt;= or &lt;=, for example version &gt;=
        /// "2019.04.03.2".
        /// </summary>
        public static implicit operator EdwinVersion(string version)
        {
            return new EdwinVersion(version);
        }
    }
}
