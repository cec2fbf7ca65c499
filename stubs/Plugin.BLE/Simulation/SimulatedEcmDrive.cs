// Stand-in for Plugin.BLE: a simulated EcmDrive, a motor drive with a serial link over one
// characteristic. The host writes ASCII frames: "$", the address "55", a two-character command, its
// data in hex digits, a checksum and "\r"; the drive notifies "%", the address, the command, its
// data, a checksum and "\r". The checksum is 255 less the sum of the address, command and data
// characters modulo 256, in two hex digits; the drive does not answer a frame whose checksum is
// wrong. Commands: D0 nameplate part (index 0-3), D1 01 clock write (time and measurement period),
// D2 count of the records newer than a time, D3 part (sequence 0-1) of a record of that search.
// The drive logs a record every measurement period; each record is computed from its time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedEcmDrive : SimulatedDevice
    {
        private static readonly Guid ServiceId = new Guid("49535343-fe7d-4ae5-8fa9-9fafd205e455");
        private static readonly Guid CharacteristicId = new Guid("49535343-1e4d-4bd9-ba61-23c647249616");
        private const string Address = "55";
        private const int SerialLength = 11;
        private const int RecordPart = 28;
        private const int NameplatePart = 32;

        private readonly SimulatedCharacteristic _characteristic;
        private readonly IReadOnlyList<SimulatedService> _services;
        private readonly List<AdvertisementRecord> _advertisement;
        private readonly string _serial;
        private readonly List<long> _records = new List<long>();

        private long _clockOffset;
        private int _measurementPeriod = 3600;
        private List<long> _search;

        /// <summary>
        /// The name starts with "DRAVEVIO" and ends with the drive's 11-digit serial number.
        /// </summary>
        public SimulatedEcmDrive(string name) : base(name)
        {
            _serial = name.Substring(name.Length - SerialLength);
            var service = new SimulatedService(this, ServiceId);
            _characteristic = service.Add(CharacteristicId, false, true);
            _services = new[] { service };
            _advertisement = new List<AdvertisementRecord>
            {
                new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, ManufacturerData())
            };
            // The drive has been logging for a day when the program starts.
            _records.Add(Now - 24 * 3600);
            Accrue();
        }

        public override IList<AdvertisementRecord> AdvertisementRecords => _advertisement;

        protected override IReadOnlyList<SimulatedService> Services => _services;

        private long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffset;

        internal override void OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            var frame = Encoding.ASCII.GetString(data);
            if (frame.Length < 8 || !frame.StartsWith("$" + Address) || !frame.EndsWith("\r"))
            {
                return;
            }

            var command = frame.Substring(3, 2);
            var body = frame.Substring(5, frame.Length - 8);
            if (frame.Substring(frame.Length - 3, 2) != Checksum(command + body))
            {
                return;
            }

            Accrue();
            switch (command)
            {
                case "D0":
                    var index = (int)Hex(body);
                    Reply(command, body + Nameplate().Substring(index * NameplatePart, NameplatePart));
                    break;
                case "D1":
                    if (body.StartsWith("01"))
                    {
                        _clockOffset = Hex(body.Substring(2, 8)) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        _measurementPeriod = Math.Max(1, (int)Hex(body.Substring(10, 4)));
                        Reply(command, "01");
                    }

                    break;
                case "D2":
                    var since = Hex(body);
                    _search = _records.Where(time => time > since).ToList();
                    Reply(command, _search.Count.ToString("X4"));
                    break;
                case "D3":
                    // Status 1 and the part of the record, or status 0 when the record number is
                    // not one of the last search.
                    var number = (int)Hex(body.Substring(0, 4));
                    var sequence = (int)Hex(body.Substring(4, 2));
                    var found = _search != null && number >= 1 && number <= _search.Count;
                    Reply(command, found
                        ? "0001" + sequence.ToString("X2") + Record(_search[number - 1]).Substring(sequence * RecordPart, RecordPart)
                        : "0000" + sequence.ToString("X2"));
                    break;
            }
        }

        /// <summary>
        /// Logs the records that fell due since the last one.
        /// </summary>
        private void Accrue()
        {
            while (_records.Last() + _measurementPeriod <= Now)
            {
                _records.Add(_records.Last() + _measurementPeriod);
            }
        }

        private void Reply(string command, string data)
        {
            Notify(_characteristic, Encoding.ASCII.GetBytes("%" + Address + command + data + Checksum(command + data) + "\r"));
        }

        private static string Checksum(string text)
        {
            return (255 - (Address + text).Sum(c => c) % 256).ToString("X2");
        }

        private static long Hex(string digits)
        {
            return long.Parse(digits, NumberStyles.HexNumber);
        }

        /// <summary>
        /// Load of the driven motor over the day: between 40 and 80 %.
        /// </summary>
        private static double Load(long time)
        {
            return 0.6 + 0.2 * Math.Sin(2 * Math.PI * (time % 86400) / 86400);
        }

        /// <summary>
        /// A record in hex digits: time, drive and ambient temperature, DC bus ripple, digital
        /// inputs, DC bus voltage, speed (rpm), output voltage, current (0.1 A), torque (of 4096),
        /// power (0.01 kW), status (running) and error code, then reserved digits.
        /// </summary>
        private static string Record(long time)
        {
            var load = Load(time);
            return time.ToString("X8")
                + ((int)(30 + 20 * load)).ToString("X2") + 25.ToString("X2") + 3.ToString("X2") + 5.ToString("X2")
                + 540.ToString("X4") + 1440.ToString("X4") + 400.ToString("X4")
                + ((int)(145 * load)).ToString("X4") + ((int)(4096 * load)).ToString("X4") + ((int)(750 * load)).ToString("X4")
                + "01" + "00" + new string('0', 12);
        }

        /// <summary>
        /// The nameplate in hex digits: drive id, software version 3.05, reserved, power unit (kW),
        /// rating 7.5 kW, the serial number in four parts, rated frequency, voltage, current
        /// (0.1 A) and speed, two reserved words, then the descriptor, a character a byte.
        /// </summary>
        private string Nameplate()
        {
            var serialParts = new[] { _serial.Substring(0, 2), _serial.Substring(2, 4), _serial.Substring(6, 2), _serial.Substring(8, 3) };
            var descriptor = Encoding.ASCII.GetBytes("Conveyor 2 drive".PadRight(32, '\0'));
            return "1234" + "0131" + "00" + "00" + 750.ToString("X4")
                + string.Concat(serialParts.Select(part => int.Parse(part).ToString("X4")))
                + 50.ToString("X4") + 400.ToString("X4") + 145.ToString("X4") + 1450.ToString("X4")
                + new string('0', 16) + Convert.ToHexString(descriptor);
        }

        /// <summary>
        /// The serial number in ASCII at bytes 4-14; bytes 18-19 hold, in ASCII hex digits, 8 plus
        /// the sum of the hex digits of bytes 0-17, modulo 256.
        /// </summary>
        private byte[] ManufacturerData()
        {
            var data = new byte[20];
            Encoding.ASCII.GetBytes(_serial).CopyTo(data, 4);
            var sum = 8 + Convert.ToHexString(data, 0, 18).Sum(c => c);
            Encoding.ASCII.GetBytes((sum % 256).ToString("X2")).CopyTo(data, 18);
            return data;
        }
    }
}
