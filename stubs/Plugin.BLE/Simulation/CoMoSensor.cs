// Stand-in for Plugin.BLE: the part the simulated CoMo motor and CoMo pump share. Three services on
// the Bluetooth base UUID: configuration (the host writes to bbbb device config and cccc operational
// config, the sensor answers on ffff), data (trend requests to 3333, answers on 2222) and security
// (authentication written to and answered on 3344). A request starts with byte 0 = read (1) or write
// (0) | end of transfer << 1 | sequence << 2 | type << 4 and byte 1 = item; an answer has the same
// header with bit 0 set on error, then the error code or the data. Values are little endian. The
// profile (motor or pump) decides the advertised model, the nameplate and the trend records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Simulation
{
    internal class CoMoSensor : SimulatedDevice
    {
        private static readonly Guid ConfigurationService = BaseUuid(0xAAAA);
        private static readonly Guid DeviceConfigId = BaseUuid(0xBBBB);
        private static readonly Guid OperationalConfigId = BaseUuid(0xCCCC);
        private static readonly Guid NotificationId = BaseUuid(0xFFFF);
        private static readonly Guid DataService = BaseUuid(0x1111);
        private static readonly Guid TrendRequestId = BaseUuid(0x3333);
        private static readonly Guid TrendDataId = BaseUuid(0x2222);
        private static readonly Guid SecurityService = BaseUuid(0x5555);
        private static readonly Guid AuthenticationId = BaseUuid(0x3344);

        /// <summary>
        /// The development passkey the SDK sends when it is given none; a new sensor has it.
        /// </summary>
        private const string FactoryPasskey = "<DEFAULT_DEV_PASSKEY>";
        private const string FirmwareVersion = "1.3.0";

        /// <summary>
        /// Data bytes per packet at the MTU of 247 the CoMo configuration requests: less the ATT
        /// header (3) and the CoMo header (2).
        /// </summary>
        private const int PacketSize = 247 - 5;

        // Error codes (errno values) sent in the first payload byte of an error answer.
        private const byte ErrorNotAuthenticated = 0x0D;
        private const byte ErrorInvalid = 0x16;
        private const byte ErrorNoTrendData = 0x3D;

        // Request types on the device config and the operational config characteristic.
        private const byte TypeConfiguration = 0;
        private const byte TypeNameplate = 1;
        private const byte TypeProfile = 3;
        private const byte TypeBattery = 4;
        private const byte TypeClock = 5;
        private const byte ItemSensorConfig = 0;
        private const byte ItemFirmware = 3;

        private readonly SimulatedCharacteristic _notification;
        private readonly SimulatedCharacteristic _trendData;
        private readonly SimulatedCharacteristic _authentication;
        private readonly IReadOnlyList<SimulatedService> _services;
        private readonly byte[] _passkey = new byte[32];
        private readonly List<byte> _received = new List<byte>();

        private bool _authenticated;
        private byte[] _config;
        private byte[] _nameplate;
        private long _clockOffset;

        public CoMoSensor(string name, CoMoProfile profile) : base(name)
        {
            var configuration = new SimulatedService(this, ConfigurationService);
            configuration.Add(DeviceConfigId, false, true);
            configuration.Add(OperationalConfigId, false, true);
            _notification = configuration.Add(NotificationId, false, false);
            var data = new SimulatedService(this, DataService);
            data.Add(TrendRequestId, false, true);
            _trendData = data.Add(TrendDataId, false, false);
            var security = new SimulatedService(this, SecurityService);
            _authentication = security.Add(AuthenticationId, false, true);
            _services = new[] { configuration, data, security };

            Encoding.UTF8.GetBytes(FactoryPasskey).CopyTo(_passkey, 0);
            // The sensor has been recording for a day when the program starts.
            RecordingStart = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 24 * 3600;
            SetProfile(profile);
        }

        public CoMoProfile Profile { get; private set; }

        /// <summary>
        /// A record of type 0x03 with the service class "180A", then the manufacturer data, whose
        /// third byte is the model: 1 motor, 2 pump.
        /// </summary>
        public override IList<AdvertisementRecord> AdvertisementRecords => new List<AdvertisementRecord>
        {
            new AdvertisementRecord(AdvertisementRecordType.CompleteListOf16BitServiceClassUuids, new byte[] { 0x18, 0x0A }),
            new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, new byte[] { 0xFF, 0xFF, Profile.ModelId })
        };

        protected override IReadOnlyList<SimulatedService> Services => _services;

        private long RecordingStart { get; }

        private long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffset;

        private static Guid BaseUuid(ushort shortId)
        {
            return new Guid(shortId.ToString("x8") + "-0000-1000-8000-00805f9b34fb");
        }

        /// <summary>
        /// A new profile starts with its blank nameplate.
        /// </summary>
        private void SetProfile(CoMoProfile profile)
        {
            Profile = profile;
            _nameplate = new byte[profile.NameplateSize];
            Crc16.Append(_nameplate, _nameplate.Length - 2);
        }

        protected override void OnConnected()
        {
            _authenticated = false;
        }

        internal override void OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            if (data.Length < 2)
            {
                return;
            }

            var isRead = (data[0] & 1) == 1;
            var type = (byte)(data[0] >> 4);
            var item = data[1];
            var payload = data.Skip(2).ToArray();
            if (characteristic.Id == AuthenticationId)
            {
                OnAuthenticate(data, payload);
            }
            else if (!_authenticated)
            {
                // Writes are dropped; reads are refused.
                if (isRead)
                {
                    SendError(characteristic.Id == TrendRequestId ? _trendData : _notification, data, ErrorNotAuthenticated);
                }
            }
            else if (characteristic.Id == TrendRequestId)
            {
                OnTrendRequest(data, payload);
            }
            else if (characteristic.Id == DeviceConfigId)
            {
                OnDeviceConfig(data, isRead, type, payload);
            }
            else
            {
                OnOperationalConfig(data, isRead, type, item, payload);
            }
        }

        /// <summary>
        /// User request 1 checks the 32-byte passkey; the answer is the user request, the sensor
        /// reply (1 accepted, 2 refused) and the role.
        /// </summary>
        private void OnAuthenticate(byte[] request, byte[] payload)
        {
            if (payload.Length < 35 || payload[0] != 1)
            {
                SendError(_authentication, request, ErrorInvalid);
                return;
            }

            _authenticated = payload.Skip(3).Take(32).SequenceEqual(_passkey);
            Send(_authentication, request, new byte[] { payload[0], (byte)(_authenticated ? 1 : 2), payload[2] });
        }

        private void OnDeviceConfig(byte[] request, bool isRead, byte type, byte[] payload)
        {
            if (isRead && type == TypeBattery)
            {
                // Battery voltage in millivolts.
                Send(_notification, request, BitConverter.GetBytes((ushort)3600));
            }
            else if (!isRead && type == TypeClock)
            {
                // Epoch seconds, then microseconds.
                _clockOffset = BitConverter.ToUInt32(payload, 0) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            else if (isRead)
            {
                SendError(_notification, request, ErrorInvalid);
            }
        }

        private void OnOperationalConfig(byte[] request, bool isRead, byte type, byte item, byte[] payload)
        {
            if (isRead)
            {
                if (type == TypeConfiguration && item == ItemSensorConfig)
                {
                    Send(_notification, request, Config);
                }
                else if (type == TypeConfiguration && item == ItemFirmware)
                {
                    Send(_notification, request, Encoding.ASCII.GetBytes(FirmwareVersion));
                }
                else if (type == TypeNameplate)
                {
                    Send(_notification, request, _nameplate);
                }
                else
                {
                    SendError(_notification, request, ErrorInvalid);
                }

                return;
            }

            switch (type)
            {
                case TypeConfiguration:
                    Receive(request, payload, Config.Length, bytes => _config = bytes);
                    break;
                case TypeNameplate:
                    Receive(request, payload, _nameplate.Length, bytes => _nameplate = bytes);
                    break;
                case TypeProfile:
                    // Profile 0 makes the sensor a motor sensor, 1 a pump sensor.
                    SetProfile(payload[0] == 0 ? (CoMoProfile)new SimulatedCoMoMotor() : new SimulatedCoMoPump());
                    Send(_notification, request, new byte[0]);
                    break;
            }
        }

        /// <summary>
        /// Collects the packets of a write; the data is kept when the last packet has come, the size
        /// is right and the CRC at its end matches.
        /// </summary>
        private void Receive(byte[] request, byte[] payload, int size, Action<byte[]> store)
        {
            _received.AddRange(payload);
            if ((request[0] & 2) != 0)
            {
                var bytes = _received.ToArray();
                if (bytes.Length == size && Crc16.Matches(bytes, size - 2))
                {
                    store(bytes);
                }

                _received.Clear();
            }
        }

        /// <summary>
        /// The stored records newer than the requested time, one per trend interval since recording
        /// began, at most the last 720: their count (2 bytes), then the records, oldest first.
        /// </summary>
        private void OnTrendRequest(byte[] request, byte[] payload)
        {
            var since = BitConverter.ToUInt32(payload, 0);
            var interval = BitConverter.ToUInt16(Config, 27);
            var count = (Now - RecordingStart) / interval;
            var times = Enumerable.Range(0, (int)Math.Min(count, 720))
                .Select(i => RecordingStart + (count - i) * interval)
                .Where(t => t > since)
                .Reverse()
                .ToList();
            if (!times.Any())
            {
                SendError(_trendData, request, ErrorNoTrendData);
                return;
            }

            var data = BitConverter.GetBytes((ushort)times.Count).Concat(times.SelectMany(Profile.TrendRecord)).ToArray();
            Send(_trendData, request, data);
        }

        /// <summary>
        /// Configuration: RMS thresholds x/y/z, accelerometer and magnetometer sampling frequency,
        /// fast and slow advertising interval and duration, radio off time, trend interval in
        /// seconds, CRC.
        /// </summary>
        private byte[] Config
        {
            get
            {
                if (_config == null)
                {
                    _config = new byte[31];
                    using (var writer = new BinaryWriter(new MemoryStream(_config)))
                    {
                        writer.Write(new byte[] { 40, 40, 40 });
                        writer.Write(3200f);
                        writer.Write(100f);
                        writer.Write((ushort)100);
                        writer.Write(30u);
                        writer.Write((ushort)1000);
                        writer.Write(3600u);
                        writer.Write(0u);
                        writer.Write((ushort)3600);
                    }

                    Crc16.Append(_config, 29);
                }

                return _config;
            }
        }

        /// <summary>
        /// Sends data as answers of at most PacketSize bytes, numbered 0 to 3 and again, the last
        /// one marked as the end of the transfer.
        /// </summary>
        private void Send(SimulatedCharacteristic characteristic, byte[] request, byte[] data)
        {
            var packets = Math.Max(1, (data.Length + PacketSize - 1) / PacketSize);
            for (var i = 0; i < packets; i++)
            {
                var isLast = i == packets - 1;
                var header = new byte[] { (byte)((request[0] & 0xF0) | ((i % 4) << 2) | (isLast ? 2 : 0)), request[1] };
                Notify(characteristic, header.Concat(data.Skip(i * PacketSize).Take(PacketSize)).ToArray());
            }
        }

        private void SendError(SimulatedCharacteristic characteristic, byte[] request, byte code)
        {
            Notify(characteristic, new byte[] { (byte)((request[0] & 0xF0) | 3), request[1], code });
        }
    }

    /// <summary>
    /// What differs between the CoMo profiles: the advertised model, the nameplate size and the
    /// trend record.
    /// </summary>
    internal abstract class CoMoProfile
    {
        public abstract byte ModelId { get; }

        public abstract int NameplateSize { get; }

        /// <summary>
        /// The trend record the sensor stored at the given time, with its CRC.
        /// </summary>
        public abstract byte[] TrendRecord(long time);
    }
}
