// Stand-in for Plugin.BLE: the part the simulated SmartSensor and PumpSensor share. Both speak the
// same protocol on one service: the host writes to 5302, the sensor notifies on 5303. Every frame
// starts with a header byte (command << 5 | subcommand); commands are 1 LVDAU data, 2 OTAU firmware
// update, 3 authentication and 4 maintenance. Values are little endian. The sensor keeps its state
// (passkey, AID, clock, nameplate, configuration, calibration, firmware) while the program runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Simulation
{
    internal abstract class AlpwiseSensor : SimulatedDevice
    {
        protected static readonly Guid ServiceId = new Guid("00005301-0000-0041-4c50-574953450000");
        private static readonly Guid WriteId = new Guid("00005302-0000-0041-4c50-574953450000");
        private static readonly Guid NotifyId = new Guid("00005303-0000-0041-4c50-574953450000");

        // LVDAU errors (sent as 26 code).
        protected const byte ErrorBadFrameType = 2;
        protected const byte ErrorBadProcessedType = 10;
        protected const byte ErrorNoFlashData = 12;
        protected const byte ErrorChecksum = 13;
        protected const byte ErrorProhibited = 14;
        protected const byte ErrorInvalidTimestamp = 16;
        protected const byte ErrorNameplateNotSet = 17;
        protected const byte ErrorMotorNotCalibrated = 22;

        // Maintenance errors (81 code) and OTAU errors (43 code).
        private const byte MaintenanceInvalidAccess = 1;
        private const byte MaintenanceNoSelfTestData = 7;
        private const byte MaintenanceNoDamageReport = 8;
        private const byte MaintenanceInvalidDayConfig = 16;
        private const byte OtauImageSizeError = 3;
        private const byte OtauNotAuthenticated = 8;

        private readonly SimulatedCharacteristic _notify;
        private readonly IReadOnlyList<SimulatedService> _services;
        private readonly List<AdvertisementRecord> _advertisement;

        private bool _authenticated;
        private Transfer _pending;
        private Action<byte[]> _onWritten;
        private List<byte> _received = new List<byte>();
        private int _firmwareImageSize;
        private byte[] _config;
        private readonly byte[][] _powerSavingDays = new byte[7][];

        protected AlpwiseSensor(string name, string firmwareVersion) : base(name)
        {
            var service = new SimulatedService(this, ServiceId);
            service.Add(WriteId, false, true);
            _notify = service.Add(NotifyId, false, false);
            _services = new[] { service };
            _advertisement = new List<AdvertisementRecord>
            {
                // The service UUID in its written order, as the sensor advertises it.
                new AdvertisementRecord(AdvertisementRecordType.UuidsComplete128Bit, Convert.FromHexString(ServiceId.ToString("N")))
            };
            FirmwareVersion = firmwareVersion;
            var id = Id.ToByteArray();
            Mac = id.Take(6).ToArray();
            Uid = id.Skip(6).Take(8).ToArray();
            // The sensor has been recording for a day when the program starts.
            RecordingStart = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 24 * 3600;
            FactoryReset();
        }

        public override IList<AdvertisementRecord> AdvertisementRecords => _advertisement;

        protected override IReadOnlyList<SimulatedService> Services => _services;

        protected string FirmwareVersion { get; private set; }

        protected byte[] Mac { get; }

        protected byte[] Uid { get; }

        protected short Passkey { get; private set; }

        protected byte[] Aid { get; private set; }

        protected byte[] Nameplate { get; private set; }

        protected long RecordingStart { get; }

        /// <summary>
        /// Seconds between the sensor's clock and this machine's; set by a time write.
        /// </summary>
        protected long ClockOffset { get; private set; }

        protected long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset;

        protected byte[] SelfTestResult { get; private set; }

        protected int TimezoneOffset { get; private set; }

        protected abstract int NameplateSize { get; }

        protected abstract int RawTrendSize { get; }

        /// <summary>
        /// A processed operation the family answers itself: the data to send once the host requests
        /// it, or null when the family answered at once or refused with an error.
        /// </summary>
        protected abstract Transfer StartOwnProcessed(byte id, byte[] parameter, out byte error);

        /// <summary>
        /// Bytes of the self-test result of a healthy sensor: flags (magnetometer X, Y and Z seen,
        /// no errors), accelerometer deflections, temperatures, microphone summary, CRC.
        /// </summary>
        private static byte[] RunSelfTest()
        {
            var result = new byte[58];
            using (var writer = new BinaryWriter(new MemoryStream(result)))
            {
                writer.Write((byte)0b11100000);
                writer.Write(new short[] { 410, 405, 398, -402, -399, -407 }.SelectMany(BitConverter.GetBytes).ToArray());
                writer.Write((short)((25 + 46.85) * 65536 / 175.72));
                writer.Write((byte)4);
                writer.Write(0.12f);
                writer.Write(0.01f);
                writer.Write(-1200);
                writer.Write(1250);
                foreach (var snr in new[] { 31.5f, 30.2f, 29.8f, 32.1f, 30.9f, 31.0f })
                {
                    writer.Write(snr);
                }
            }

            Crc16.Append(result, 56);
            return result;
        }

        protected override void OnConnected()
        {
            _authenticated = false;
        }

        internal override void OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            if (characteristic.Id != WriteId || data.Length == 0)
            {
                return;
            }

            switch (data[0] >> 5)
            {
                case 1:
                    OnLvdau(data);
                    break;
                case 2:
                    OnOtau(data);
                    break;
                case 3:
                    OnAuth(data);
                    break;
                case 4:
                    OnMaintenance(data);
                    break;
            }
        }

        /// <summary>
        /// Forgets passkey, AID, nameplate, configuration, calibration and schedules.
        /// </summary>
        protected virtual void FactoryReset()
        {
            Passkey = 0;
            Aid = null;
            Nameplate = null;
            SelfTestResult = null;
            _config = null;
            Array.Clear(_powerSavingDays);
        }

        #region LVDAU

        private void OnLvdau(byte[] data)
        {
            switch (data[0] & 0x1F)
            {
                case 1:
                    OnStart(data);
                    break;
                case 2:
                    OnRequest(data);
                    break;
                case 3:
                    // A chunk of data the host writes: header, operation, sequence, payload.
                    _received.AddRange(data.Skip(4));
                    break;
                case 4:
                    _onWritten?.Invoke(_received.ToArray());
                    _onWritten = null;
                    _pending = null;
                    break;
            }
        }

        private void OnStart(byte[] data)
        {
            _pending = null;
            _onWritten = null;
            _received = new List<byte>();
            if (!_authenticated)
            {
                SendLvdauError(ErrorProhibited);
                return;
            }

            var id = (byte)(data[1] >> 3);
            var channel = data[1] & 0x07;
            var parameter = data.Skip(2).ToArray();
            byte error = 0;
            Transfer transfer = null;
            if (channel == 1)
            {
                transfer = StartRaw(id, out error);
            }
            else if (channel == 2)
            {
                transfer = StartProcessed(id, parameter, out error);
            }
            else
            {
                error = ErrorBadFrameType;
            }

            if (error != 0)
            {
                SendLvdauError(error);
            }
            else if (transfer != null)
            {
                _pending = transfer;
                // Data ready: status, then the count of records in 13 bits.
                Send(0x25, 0, (byte)transfer.Count, (byte)((transfer.Count >> 8) & 0x1F));
            }
        }

        /// <summary>
        /// The processed operations both families share; the rest go to ReadProcessed.
        /// </summary>
        private Transfer StartProcessed(byte id, byte[] parameter, out byte error)
        {
            error = 0;
            switch (id)
            {
                case 3:
                    // Time write: the sensor's clock takes the written seconds.
                    ClockOffset = BitConverter.ToInt32(parameter, 0) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    return new Transfer { Count = 1 };
                case 4:
                    if (Nameplate == null)
                    {
                        error = ErrorNameplateNotSet;
                        return null;
                    }

                    return Chunks(Nameplate, 16);
                case 5:
                    ReceiveWrite(NameplateSize, bytes => Nameplate = bytes);
                    return null;
                case 6:
                    return Records(new[] { Mac }, 16);
                case 7:
                    return Records(new[] { Encoding.ASCII.GetBytes(FirmwareVersion.PadRight(16, '\0')) }, 16);
                case 8:
                    _config = _config ?? DefaultConfig();
                    return new Transfer { Count = 1 };
                case 9:
                    ReceiveWrite(DefaultConfig().Length, bytes => _config = bytes);
                    return null;
                case 10:
                    return Records(new[] { Uid }, 16);
                default:
                    return StartOwnProcessed(id, parameter, out error);
            }
        }

        /// <summary>
        /// A write starts with the sensor's request for data; the chunks that follow are kept when
        /// the host stops and their CRC matches.
        /// </summary>
        private void ReceiveWrite(int size, Action<byte[]> store)
        {
            _onWritten = bytes =>
            {
                if (bytes.Length == size && Crc16.Matches(bytes, size - 2))
                {
                    store(bytes);
                }
            };
            Send(0x22, 0);
        }

        private Transfer StartRaw(byte id, out byte error)
        {
            error = 0;
            switch (id)
            {
                case 5:
                    // Battery voltage: one 4-byte sample, 12 bits scaled by 2.5 / 2048 volts.
                    return Records(new[] { BitConverter.GetBytes((int)(3.0 * 2048 / 2.5)) }, 16);
                case 6:
                    return Chunks(RawTrend(), 16);
                default:
                    error = ErrorBadFrameType;
                    return null;
            }
        }

        private void OnRequest(byte[] data)
        {
            var frameWord = data[2] | (data[3] << 8);
            var id = (frameWord >> 5) & 0x1F;
            if (id == 8)
            {
                // Configuration reads come a chunk at a time from the offset the host gives.
                var offset = data[5];
                SendResponse(0, _config.Skip(offset).Take(16).ToArray());
                return;
            }

            foreach (var frame in _pending?.Frames ?? new List<byte[]>())
            {
                Send(frame);
            }

            _pending = null;
        }

        /// <summary>
        /// A response frame: header, status, sequence number, then at most 16 bytes.
        /// </summary>
        protected static byte[] ResponseFrame(int sequence, byte[] payload)
        {
            return new byte[] { 0x23, 0, (byte)sequence, (byte)(sequence >> 8) }.Concat(payload).ToArray();
        }

        protected void SendResponse(int sequence, byte[] payload)
        {
            Send(ResponseFrame(sequence, payload));
        }

        protected void SendLvdauError(byte code)
        {
            Send(0x26, code);
        }

        /// <summary>
        /// Records sent as response frames of at most frameSize bytes; every frame of record k
        /// carries sequence number k.
        /// </summary>
        protected static Transfer Records(IEnumerable<byte[]> records, int frameSize)
        {
            var transfer = new Transfer();
            foreach (var record in records)
            {
                for (var i = 0; i < record.Length; i += frameSize)
                {
                    transfer.Frames.Add(ResponseFrame(transfer.Count, record.Skip(i).Take(frameSize).ToArray()));
                }

                transfer.Count++;
            }

            return transfer;
        }

        /// <summary>
        /// Data split into numbered chunks of frameSize bytes.
        /// </summary>
        protected static Transfer Chunks(byte[] data, int frameSize)
        {
            var chunks = new List<byte[]>();
            for (var i = 0; i < data.Length; i += frameSize)
            {
                chunks.Add(data.Skip(i).Take(frameSize).ToArray());
            }

            return Records(chunks, frameSize);
        }

        /// <summary>
        /// Configuration image: magnetometer repetitions and alarm thresholds, zero-crossing byte
        /// (from firmware 9.0), accelerometer range and frequency, advertising interval, BLE timing,
        /// trend interval in seconds (as the app reads it), uptime and lifetime counters, CRC.
        /// </summary>
        private byte[] DefaultConfig()
        {
            var zeroCrossing = Version.TryParse(FirmwareVersion, out var version) && version >= new Version(9, 0);
            var config = new byte[zeroCrossing ? 20 : 19];
            using (var writer = new BinaryWriter(new MemoryStream(config)))
            {
                writer.Write((byte)0x1B);
                writer.Write(new byte[] { 40, 40, 40 });
                if (zeroCrossing)
                {
                    writer.Write((byte)1);
                }

                writer.Write((byte)0x25);
                writer.Write((short)1000);
                writer.Write((60 << 2) | (60 << 17));
                writer.Write((ushort)3600);
                writer.Write((short)((Now - RecordingStart) / 3600));
                writer.Write((short)1);
            }

            Crc16.Append(config, config.Length - 2);
            return config;
        }

        /// <summary>
        /// The trend interval of the stored configuration, in seconds: the word before the
        /// counters and the CRC.
        /// </summary>
        protected int TrendIntervalSeconds
        {
            get
            {
                var config = _config ?? DefaultConfig();
                return BitConverter.ToUInt16(config, config.Length - 8);
            }
        }

        /// <summary>
        /// The stored trends newer than the time in the start parameter: one per trend interval
        /// since recording began, at most the last 720, oldest first.
        /// </summary>
        protected Transfer Trends(byte[] parameter, Func<long, byte[]> record, int frameSize, out byte error)
        {
            error = 0;
            var since = BitConverter.ToInt32(parameter, 0);
            if (since > Now)
            {
                error = ErrorInvalidTimestamp;
                return null;
            }

            var interval = TrendIntervalSeconds;
            var count = (Now - RecordingStart) / interval;
            var times = Enumerable.Range(0, (int)Math.Min(count, 720))
                .Select(i => RecordingStart + (count - i) * interval)
                .Where(t => t > since)
                .Reverse()
                .ToList();
            if (!times.Any())
            {
                error = ErrorNoFlashData;
                return null;
            }

            return Records(times.Select(record), frameSize);
        }

        /// <summary>
        /// Raw vibration samples: a 16-bit sine with a harmonic, one sample per two bytes.
        /// </summary>
        private byte[] RawTrend()
        {
            var raw = new byte[RawTrendSize];
            for (var i = 0; i + 1 < raw.Length; i += 2)
            {
                var t = i / 2;
                var sample = (short)(8000 * Math.Sin(2 * Math.PI * t / 64) + 2000 * Math.Sin(2 * Math.PI * t / 16));
                raw[i] = (byte)sample;
                raw[i + 1] = (byte)(sample >> 8);
            }

            return raw;
        }

        #endregion

        #region Authentication

        private void OnAuth(byte[] data)
        {
            switch (data[0])
            {
                case 0x62:
                    var pin = BitConverter.ToInt16(data, 1);
                    if (pin != Passkey)
                    {
                        SendAuth(true, 1, null);
                    }
                    else
                    {
                        _authenticated = true;
                        // With an AID the sensor hands it back; without one it asks for one.
                        SendAuth(false, (byte)(Aid != null ? 1 : 2), Aid);
                    }

                    break;
                case 0x63:
                    if (_authenticated)
                    {
                        Aid = RandomNumberGenerator.GetBytes(16);
                        SendAuth(false, 2, Aid);
                    }
                    else
                    {
                        SendAuth(true, 1, null);
                    }

                    break;
                case 0x61:
                    // At its factory passkey the sensor has no AID: it takes the empty one, all zero.
                    var aid = data.Skip(1).Take(16).ToArray();
                    _authenticated = Aid != null ? aid.SequenceEqual(Aid) : Passkey == 0 && aid.All(b => b == 0);
                    SendAuth(!_authenticated, 1, null);
                    break;
                case 0x65:
                    if (BitConverter.ToInt16(data, 1) != Passkey)
                    {
                        SendAuth(true, 1, null);
                        break;
                    }

                    Passkey = BitConverter.ToInt16(data, 3);
                    Aid = null;
                    _authenticated = true;
                    SendAuth(false, 1, null);
                    break;
            }
        }

        /// <summary>
        /// Authentication answer: status in bit 7 (1 = refused), reason in bits 0-6, then the AID.
        /// </summary>
        private void SendAuth(bool refused, byte reason, byte[] aid)
        {
            Send(new byte[] { 0x64, (byte)((refused ? 0x80 : 0) | reason) }.Concat(aid ?? new byte[0]).ToArray());
        }

        #endregion

        #region Maintenance

        private void OnMaintenance(byte[] data)
        {
            if (!_authenticated)
            {
                Send(0x81, MaintenanceInvalidAccess);
                return;
            }

            switch (data[0])
            {
                case 0x82:
                    if (data.Length >= 3 && Crc16.Matches(new byte[] { 0x82, data[1], data[2] }, 1))
                    {
                        FactoryReset();
                        Send(0x80);
                    }
                    else
                    {
                        Send(0x81, MaintenanceInvalidAccess);
                    }

                    break;
                case 0x83:
                    // Flight mode: the sensor switches its radio off.
                    Disconnect();
                    break;
                case 0x84:
                    OnSensorTest(data[1] >> 5);
                    break;
                case 0x85:
                    OnPowerSaving(data);
                    break;
                case 0x89:
                    // Slope and offset, then the CRC of those 8 bytes.
                    Send(Crc16.Matches(data.Skip(1).ToArray(), 8) ? new byte[] { 0x80 } : new byte[] { 0x81, MaintenanceInvalidAccess });
                    break;
                case 0x8A:
                    Send(0x80);
                    break;
            }
        }

        /// <summary>
        /// Type 1 runs a new self test, type 0 sends the last result, type 3 the damage report.
        /// Results go in fragments: header with the length in 5 bits, fragment number, payload.
        /// </summary>
        private void OnSensorTest(int type)
        {
            if (type == 3)
            {
                // The simulated sensor has seen no shock.
                Send(0x81, MaintenanceNoDamageReport);
                return;
            }

            if (type == 1)
            {
                SelfTestResult = RunSelfTest();
            }

            if (SelfTestResult == null)
            {
                Send(0x81, MaintenanceNoSelfTestData);
                return;
            }

            for (var i = 0; i * 16 < SelfTestResult.Length; i++)
            {
                var fragment = SelfTestResult.Skip(i * 16).Take(16).ToArray();
                Send(new byte[] { 0x84, (byte)fragment.Length, (byte)i, (byte)(i >> 8) }.Concat(fragment).ToArray());
            }
        }

        /// <summary>
        /// Subcommand 0 sets the timezone offset in seconds; 32 sets one day of the power saving
        /// schedule: day in bits 29-31 of the first word, then 96 quarter-hour bits.
        /// </summary>
        private void OnPowerSaving(byte[] data)
        {
            if (data[1] == 0)
            {
                TimezoneOffset = BitConverter.ToInt32(data, 2);
                Send(0x80);
                return;
            }

            var day = (int)((uint)BitConverter.ToInt32(data, 2) >> 29);
            if (data.Length != 18 || day > 6)
            {
                Send(0x81, MaintenanceInvalidDayConfig);
                return;
            }

            _powerSavingDays[day] = data.Skip(2).ToArray();
            Send(0x80);
        }

        #endregion

        #region OTAU

        /// <summary>
        /// Firmware update: start with the image size, data frames of 18 bytes, verify, update. The
        /// simulated image begins with the new firmware version, zero padded to 16 bytes.
        /// </summary>
        private void OnOtau(byte[] data)
        {
            if (!_authenticated)
            {
                Send(0x43, OtauNotAuthenticated);
                return;
            }

            switch (data[0])
            {
                case 0x41:
                    _firmwareImageSize = BitConverter.ToInt32(data, 1);
                    _received = new List<byte>();
                    Send(0x42);
                    break;
                case 0x44:
                    _received.AddRange(data.Skip(2).Take(Math.Min(18, _firmwareImageSize - _received.Count)));
                    break;
                case 0x45:
                    Send(_received.Count == _firmwareImageSize ? new byte[] { 0x42 } : new byte[] { 0x43, OtauImageSizeError });
                    break;
                case 0x46:
                    var version = Encoding.ASCII.GetString(_received.Take(16).ToArray()).TrimEnd('\0');
                    if (version.Length > 0)
                    {
                        FirmwareVersion = version;
                    }

                    // The sensor restarts into the new firmware.
                    Disconnect();
                    break;
            }
        }

        #endregion

        protected void Send(params byte[] frame)
        {
            Notify(_notify, frame);
        }

        /// <summary>
        /// What a processed or raw read sends once the host requests it: the frames, and the count
        /// the data ready answer announces.
        /// </summary>
        protected class Transfer
        {
            public int Count { get; set; }

            public List<byte[]> Frames { get; } = new List<byte[]>();
        }
    }
}
