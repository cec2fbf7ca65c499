// Stand-in for Plugin.BLE: a simulated Edwin (firmware 2021.03.18.1), a bearing sensor that
// measures vibration and temperature every measurement interval of its settings and keeps the
// measurements in its history. The host finds each characteristic by the first eight digits of its
// UUID: nameplate 1524 (128 bytes), history 1525 (each read gives the next older batch of four
// 32-byte records, the newest batch first; a slot with no measurement is all 0xFF; past the oldest
// batch the same batch comes again), raw time series 1526 (16384 bytes in reads of 512), clock
// 1527 (writing time 0 takes a measurement now), firmware update size 1528 (notifies the position
// of the next 4096-byte payload) and data 1529, self test 1530, authentication 1531 (write the
// passkey, then read passkey and AES key; once authenticated a write sets a new passkey), settings
// 1532 (32 bytes; flag 1 clears the history, flag 2 restores the default settings) and the device
// information 2a26, 2a27, 2a29. Values are little endian. The sensor advertises its serial number
// (service data) and its newest measurement, AES encrypted with its key (manufacturer data after
// a5a5). Its advertised name is its serial number.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedEdwin : SimulatedDevice
    {
        private const string BaseUuid = "-0000-1000-8000-00805f9b34fb";
        private const int RecordSize = 32;
        private const int BatchRecords = 4;
        private const int RawDataSize = 16384;
        private const int RawDataRead = 512;
        private const int PayloadSize = 4096;

        private readonly IReadOnlyList<SimulatedService> _services;
        private readonly SimulatedCharacteristic _firmwareSize;
        private readonly uint _serial;
        private readonly byte[] _aesKey;
        private readonly long _activation;
        private readonly List<KeyValuePair<uint, long>> _history = new List<KeyValuePair<uint, long>>();

        private string _firmwareRevision = "2021.03.18.1";
        private ushort _passkey;
        private bool _authenticated;
        private byte[] _nameplate;
        private byte[] _settings;
        private long _clockOffset;
        private uint _nextIdx = 1;
        private long _lastMeasurement;
        private int _batch;
        private int _rawOffset;
        private int _firmwareImageSize;
        private List<byte> _firmwareImage;
        private uint _firmwareUpdatesStarted;
        private uint _firmwareUpdates;

        public SimulatedEdwin(string name) : base(name)
        {
            _serial = uint.Parse(name);
            var information = new SimulatedService(this, Uuid("180a"));
            information.Add(Uuid("2a26"), true, false);
            information.Add(Uuid("2a27"), true, false);
            information.Add(Uuid("2a29"), true, false);
            var sensor = new SimulatedService(this, Uuid("1523"));
            foreach (var id in new[] { "1524", "1525", "1526", "1527", "1530", "1531", "1532" })
            {
                sensor.Add(Uuid(id), true, id != "1525" && id != "1526" && id != "1530");
            }

            _firmwareSize = sensor.Add(Uuid("1528"), false, true);
            sensor.Add(Uuid("1529"), false, true);
            _services = new[] { information, sensor };
            _aesKey = MD5.HashData(Id.ToByteArray());
            _settings = DefaultSettings();
            // The sensor was activated a day before the program starts and has measured since.
            _activation = Now - 24 * 3600;
            _nameplate = FactoryNameplate();
            Measure(_activation);
            Accrue();
        }

        public override IList<AdvertisementRecord> AdvertisementRecords
        {
            get
            {
                Accrue();
                var serviceData = new byte[] { 0x23, 0x15 }.Concat(BitConverter.GetBytes(_serial)).ToArray();
                var newest = _history.Count > 0 ? Record(_history.Last()) : new byte[RecordSize];
                return new List<AdvertisementRecord>
                {
                    new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, new byte[] { 0xA5, 0xA5 }.Concat(Encrypt(newest.Take(24).ToArray())).ToArray()),
                    new AdvertisementRecord(AdvertisementRecordType.ServiceData, serviceData)
                };
            }
        }

        protected override IReadOnlyList<SimulatedService> Services => _services;

        private long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffset;

        /// <summary>
        /// Minutes between measurements, from the settings.
        /// </summary>
        private int MeasurementInterval => Math.Max(1, (int)BitConverter.ToUInt16(_settings, 26));

        protected override void OnConnected()
        {
            _authenticated = false;
            _batch = 0;
            _rawOffset = 0;
        }

        internal override byte[] OnRead(SimulatedCharacteristic characteristic)
        {
            Accrue();
            switch (ShortId(characteristic))
            {
                case "2a26":
                    return Encoding.ASCII.GetBytes(_firmwareRevision + "_rel");
                case "2a27":
                    return Encoding.ASCII.GetBytes("HW2");
                case "2a29":
                    return Encoding.ASCII.GetBytes("DRAVEVIO");
                case "1524":
                    return _nameplate;
                case "1525":
                    return HistoryBatch();
                case "1526":
                    return RawData();
                case "1527":
                    return BitConverter.GetBytes((uint)Now);
                case "1530":
                    return SelfTest();
                case "1531":
                    // Before the right passkey is written the sensor tells nothing.
                    return _authenticated
                        ? BitConverter.GetBytes(_passkey).Concat(_aesKey).ToArray()
                        : Enumerable.Repeat((byte)0xFF, 18).ToArray();
                case "1532":
                    return _settings;
                default:
                    return characteristic.Value;
            }
        }

        internal override void OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            Accrue();
            switch (ShortId(characteristic))
            {
                case "1524":
                    if (data.Length == _nameplate.Length)
                    {
                        _nameplate = data;
                    }

                    break;
                case "1527":
                    var time = BitConverter.ToUInt32(data, 0);
                    if (time == 0)
                    {
                        Measure(Now);
                    }
                    else
                    {
                        _clockOffset = time - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    }

                    break;
                case "1528":
                    _firmwareImageSize = BitConverter.ToInt32(data, 0);
                    _firmwareImage = new List<byte>();
                    _firmwareUpdatesStarted++;
                    break;
                case "1529":
                    OnFirmwareData(data);
                    break;
                case "1531":
                    var passkey = BitConverter.ToUInt16(data, 0);
                    if (_authenticated)
                    {
                        _passkey = passkey;
                    }
                    else
                    {
                        _authenticated = passkey == _passkey;
                    }

                    break;
                case "1532":
                    OnSettings(data);
                    break;
            }
        }

        private static Guid Uuid(string shortId)
        {
            return new Guid("0000" + shortId + BaseUuid);
        }

        private static string ShortId(SimulatedCharacteristic characteristic)
        {
            return characteristic.Id.ToString().Substring(4, 4);
        }

        #region History

        private void Measure(long time)
        {
            _history.Add(new KeyValuePair<uint, long>(_nextIdx++, time));
            _lastMeasurement = time;
        }

        /// <summary>
        /// Takes the measurements that fell due since the last one.
        /// </summary>
        private void Accrue()
        {
            var interval = 60 * MeasurementInterval;
            for (var time = _lastMeasurement + interval; time <= Now; time += interval)
            {
                Measure(time);
            }
        }

        /// <summary>
        /// The batch after the one read last in this connection, oldest record first; slots
        /// before the first measurement are empty.
        /// </summary>
        private byte[] HistoryBatch()
        {
            var oldestBatch = Math.Max(0, (_history.Count + BatchRecords - 1) / BatchRecords - 1);
            var batch = Math.Min(_batch, oldestBatch);
            // Once the oldest batch has come twice, the next read starts again at the newest.
            _batch = _batch > oldestBatch ? 0 : _batch + 1;
            var end = _history.Count - batch * BatchRecords;
            return Enumerable.Range(end - BatchRecords, BatchRecords)
                .SelectMany(i => i >= 0 ? Record(_history[i]) : Enumerable.Repeat((byte)0xFF, RecordSize).ToArray())
                .ToArray();
        }

        /// <summary>
        /// Vibration of the bearing over the day: RMS acceleration between 0.4 and 0.6 g.
        /// </summary>
        private static double Acceleration(long time)
        {
            return 0.5 + 0.1 * Math.Sin(2 * Math.PI * (time % 86400) / 86400);
        }

        /// <summary>
        /// Temperature of the bearing, in °C: it runs warmer as it vibrates more.
        /// </summary>
        private static int Temperature(long time)
        {
            return (int)(30 + 20 * Acceleration(time));
        }

        /// <summary>
        /// A record: time, index, RMS acceleration (g × 2048), peak (mg), RMS velocity (µm/s),
        /// inner race, outer race, roller and cage indexes, kurtosis and skewness (× 256), bottom
        /// temperature, bearing flags, reserved bytes.
        /// </summary>
        private static byte[] Record(KeyValuePair<uint, long> measurement)
        {
            var acceleration = Acceleration(measurement.Value);
            var record = new byte[RecordSize];
            using (var writer = new BinaryWriter(new MemoryStream(record)))
            {
                writer.Write((uint)measurement.Value);
                writer.Write(measurement.Key);
                writer.Write((short)(acceleration * 2048));
                writer.Write((short)(acceleration * 3000));
                writer.Write((short)(acceleration * 5000));
                writer.Write(new byte[] { 1, 2, 1, 0 });
                writer.Write((short)(3 * 256));
                writer.Write((short)(0.25 * 256));
                writer.Write((sbyte)Temperature(measurement.Value));
                writer.Write((byte)0);
            }

            return record;
        }

        #endregion

        #region Settings, self test and raw data

        /// <summary>
        /// Speed (rpm), rollers, roller and pitch diameter, contact angle, FFT settings, range (g),
        /// measurement interval (minutes), sample rate (Hz), flags.
        /// </summary>
        private static byte[] DefaultSettings()
        {
            var settings = new byte[32];
            using (var writer = new BinaryWriter(new MemoryStream(settings)))
            {
                foreach (var value in new uint[] { 1500, 9, 8, 0, 46, 0 })
                {
                    writer.Write(value);
                }

                foreach (var value in new ushort[] { 16, 60, 4096, 0 })
                {
                    writer.Write(value);
                }
            }

            return settings;
        }

        private void OnSettings(byte[] data)
        {
            var flags = BitConverter.ToUInt16(data, 30);
            if ((flags & 1) != 0)
            {
                _history.Clear();
                _lastMeasurement = Now;
                _batch = 0;
            }

            _settings = (flags & 2) != 0 ? DefaultSettings() : data.Take(30).Concat(new byte[2]).ToArray();
        }

        /// <summary>
        /// Index, time, then counters: vibration and temperature readings (failed, successful, timed
        /// out), activations, firmware updates done and started, advertising packets, bytes read
        /// and written, history and time series reads, highest temperature and its time, time
        /// spent below 50, 50 to 65 and above 65 °C.
        /// </summary>
        private byte[] SelfTest()
        {
            var measurements = (uint)_history.Count;
            var hottest = _history.OrderBy(m => Acceleration(m.Value)).LastOrDefault();
            var result = new byte[82];
            using (var writer = new BinaryWriter(new MemoryStream(result)))
            {
                writer.Write((ushort)1);
                writer.Write((uint)Now);
                foreach (var value in new uint[] { 0, measurements, 0, measurements, 0, 0, 1, _firmwareUpdates, _firmwareUpdatesStarted, (uint)(Now - _activation), 0, 0, 0, 0, (uint)Temperature(hottest.Value), (uint)hottest.Value, measurements, 0, 0 })
                {
                    writer.Write(value);
                }
            }

            return result;
        }

        /// <summary>
        /// The next 512 bytes of a time series of 8192 samples: the bearing's vibration at the
        /// sample rate of the settings, in mg.
        /// </summary>
        private byte[] RawData()
        {
            var sampleRate = BitConverter.ToUInt16(_settings, 28);
            var acceleration = Acceleration(Now);
            var samples = Enumerable.Range(_rawOffset / 2, RawDataRead / 2)
                .Select(i => (short)(1000 * acceleration * Math.Sqrt(2) * Math.Sin(2 * Math.PI * 25 * i / sampleRate)));
            _rawOffset = (_rawOffset + RawDataRead) % RawDataSize;
            return samples.SelectMany(BitConverter.GetBytes).ToArray();
        }

        #endregion

        #region Nameplate, firmware and advertisement

        /// <summary>
        /// Modification, manufacturing, registration and activation time, serial number, reserved,
        /// part number, replaced serial number, description (64), bearing manufacturing time,
        /// serial and part number and nominal speed, longitude, latitude, address (6, reversed),
        /// index.
        /// </summary>
        private byte[] FactoryNameplate()
        {
            var nameplate = new byte[128];
            using (var writer = new BinaryWriter(new MemoryStream(nameplate)))
            {
                foreach (var value in new uint[] { 0, (uint)(_activation - 30 * 86400), 0, (uint)_activation, _serial, 0, 7001, 0 })
                {
                    writer.Write(value);
                }

                writer.Write(new byte[64]);
                writer.Write(new uint[] { 0, 0, 0, 1500 }.SelectMany(BitConverter.GetBytes).ToArray());
                writer.Write(0f);
                writer.Write(0f);
                writer.Write(Id.ToByteArray().Take(6).Reverse().ToArray());
                writer.Write((short)0);
            }

            return nameplate;
        }

        /// <summary>
        /// Firmware data comes in chunks of 128 bytes; after each 4096-byte payload the sensor
        /// notifies the position of the next one. The image starts with the new firmware revision,
        /// zero padded; the sensor runs it once the whole image is in.
        /// </summary>
        private void OnFirmwareData(byte[] data)
        {
            if (_firmwareImage == null)
            {
                return;
            }

            _firmwareImage.AddRange(data);
            if (_firmwareImage.Count >= _firmwareImageSize)
            {
                var revision = Encoding.ASCII.GetString(_firmwareImage.Take(16).TakeWhile(b => b != 0).ToArray());
                if (revision.Length > 0)
                {
                    _firmwareRevision = revision;
                }

                _firmwareUpdates++;
                _firmwareImage = null;
            }
            else if (_firmwareImage.Count % PayloadSize == 0)
            {
                Notify(_firmwareSize, BitConverter.GetBytes(_firmwareImage.Count));
            }
        }

        /// <summary>
        /// The first 16 bytes are one AES-128 block; the second block is the last 8 bytes of the
        /// first, encrypted, then the last 8 plain bytes. 8 bytes of the first block and the second
        /// block are sent.
        /// </summary>
        private byte[] Encrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _aesKey;
                var firstBlock = aes.EncryptEcb(data.AsSpan(0, 16), PaddingMode.None);
                var secondBlock = aes.EncryptEcb(firstBlock.Skip(8).Concat(data.Skip(16)).ToArray(), PaddingMode.None);
                return firstBlock.Take(8).Concat(secondBlock).ToArray();
            }
        }

        #endregion
    }
}
