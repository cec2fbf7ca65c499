/*
 * Passkey exchange message: request and reply codes from PasskeyParameters, plus a role, the
 * passkey bytes and a lockout time.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoPasskey
    {
        public byte UserRequest { get; set; }
        public byte SensorReply { get; set; }
        public byte Role { get; set; }
        public byte[] Passkey { get; set; }
        public uint LockoutTime { get; set; }
    }
}
