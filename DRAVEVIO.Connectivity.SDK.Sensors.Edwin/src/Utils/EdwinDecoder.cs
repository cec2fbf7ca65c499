/*
 * Turns raw byte buffers read from the sensor into model objects and strings. Fixed records are
 * parsed by a BinaryReader over a MemoryStream, reading each field in statement order and passing
 * values through ToLittleEndian. That statement order is therefore the wire layout, and for the
 * nameplate and settings it must match what EdwinEncoder writes. Text fields go through
 * ToSanitizedString. A buffer shorter than a record makes the first numeric read past its end
 * throw EndOfStreamException, while ReadBytes just returns fewer bytes; bytes beyond a record are
 * ignored.
 */
#pragma warning disable 1591
using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
    internal class EdwinDecoder
    {
        /// <summary>
        /// Reads a 128-byte nameplate, the size EncodeWriteNameplate allocates. Eight UInt32 fields
        /// take 32 bytes and the 64-byte description brings it to 96. Four more UInt32 reach 112,
        /// two floats reach 120, the 6-byte address reaches 126, and the Int16 index ends at 128.
        /// </summary>
        internal static EdwinNameplate BuildNameplate(byte[] data)
        {
            var nameplate = new EdwinNameplate();

            using (var memoryStream = new MemoryStream(data))
            using (var stream = new BinaryReader(memoryStream))
            {
                nameplate.NameplateModificationTimestamp = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorManufacturingTimestamp = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorRegistrationTimestamp = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorActivationTimestamp = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorSerialNumber = stream.ReadUInt32().ToLittleEndian();
                nameplate.Reserved = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorPartNumber = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorReplacedSerialNumber = stream.ReadUInt32().ToLittleEndian();
                nameplate.SensorDescription = stream.ReadBytes(64).ToSanitizedString();
                nameplate.BearingManufacturingTimestamp = stream.ReadUInt32().ToLittleEndian();
                nameplate.BearingSerialNumber = stream.ReadUInt32().ToLittleEndian();
                nameplate.BearingPartNumber = stream.ReadUInt32().ToLittleEndian();
                nameplate.BearingNominalSpeed = stream.ReadUInt32().ToLittleEndian();
                nameplate.LocationLongitude = stream.ReadSingle().ToLittleEndian();
                nameplate.LocationLatitude = stream.ReadSingle().ToLittleEndian();
                nameplate.SensorAddress = DecodeSensorAddress(stream.ReadBytes(6));
                nameplate.Index = stream.ReadInt16().ToLittleEndian();
            }

            return nameplate;
        }

        /// <summary>
        /// Reads an 82-byte record: a UInt16 index and twenty UInt32 values. Vibration counters
        /// come failed, successful, timeout, but temperature counters come successful, failed,
        /// timeout, so reordering these lines would shift values between properties.
        /// </summary>
        internal static EdwinSelfTestData BuildSelfTest(byte[] data)
        {
            var selfTestData = new EdwinSelfTestData();

            using (var memoryStream = new MemoryStream(data))
            using (var stream = new BinaryReader(memoryStream))
            {
                selfTestData.Index = stream.ReadUInt16().ToLittleEndian();
                selfTestData.Timestamp = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfVibraionsFailedReadings = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfVibrationsSuccessfulReadings = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfVibrationsTimeoutReadings = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfTemperatureSuccessfulReadings = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfTemperatureFailedReadings = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfTemperatureTimeoutReadings = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfActivations = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfFirmwareSuccessfulUpdates = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfFirmwareStartedUpdates = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfBroadcastedAdvertisingPackets = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfReadBytes = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfWrittenBytes = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfReadHistorical = stream.ReadUInt32().ToLittleEndian();
                selfTestData.NumberOfReadTimeseries = stream.ReadUInt32().ToLittleEndian();
                selfTestData.MaxTemperature = stream.ReadUInt32().ToLittleEndian();
                selfTestData.MaxTemperatureTimestamp = stream.ReadUInt32().ToLittleEndian();
                selfTestData.TempRangeLess50 = stream.ReadUInt32().ToLittleEndian();
                selfTestData.TempRange50_65 = stream.ReadUInt32().ToLittleEndian();
                selfTestData.TempRangeOver65 = stream.ReadUInt32().ToLittleEndian();
            }

            return selfTestData;
        }

        /// <summary>
        /// Reads 18 bytes: the UInt16 pass key that AuthenticateProcessor compares with the key it
        /// wrote, then a 16-byte AES key. If fewer than 16 bytes follow the pass key, AesKey is
        /// simply shorter.
        /// </summary>
        internal static EdwinSecurityData BuildSecurityData(byte[] data)
        {
            var securityData = new EdwinSecurityData();

            using (var memoryStream = new MemoryStream(data))
            using (var stream = new BinaryReader(memoryStream))
            {
                securityData.PassKey = stream.ReadUInt16().ToLittleEndian();
                securityData.AesKey = stream.ReadBytes(16);
            }

            return securityData;
        }

        internal static string BuildHardwareRevision(byte[] data)
        {
            var hardwareRevision = data.ToSanitizedString();
            return hardwareRevision;
        }

        internal static string BuildManufacturerName(byte[] data)
        {
            var manufacturerName = data.ToSanitizedString();
            return manufacturerName;
        }

        internal static string BuildFirmwareRevision(byte[] data)
        {
            // Keeps only the text before the first underscore, so a revision of the form A_B
            // becomes A, and one with no underscore is returned whole.
            var firmwareRevision = data.ToSanitizedString().Split('_').First();
            return firmwareRevision;
        }

        internal static int BuildCurrentPayloadPosition(byte[] data)
        {
            // The whole buffer is turned into the int by the byte-array ToLittleEndian extension.
            var currentPayloadPosition = data.ToLittleEndian();
            return currentPayloadPosition;
        }

        private static string DecodeSensorAddress(byte[] data)
        {
            // BitConverter.ToString renders bytes as uppercase hex pairs joined by dashes, which
            // become colons, so six bytes give a 17-character address. The byte order is whatever
            // GetReversedBytes returns, the same call EncodeSensorAddress applies to parsed bytes.
            var sensorAddress = BitConverter.ToString(data.GetReversedBytes())?.Replace("-", ":");
            return sensorAddress;
        }

        /// <summary>
        /// Decodes one 24-byte trend record whose layout depends on firmwareVersion. Both layouts
        /// start with a UInt32 timestamp. A version at or above Ver2019_04_03_2 then uses a UInt32
        /// sample index and its own field order, while a null or older version uses the UInt16
        /// layout. Fixed-point fields are scaled to floats, so an AccRMS raw value of 4096 gives
        /// 4096 / 2048 = 2.0.
        /// </summary>
        internal static EdwinTrend BuildMeasurement(byte[] data, string firmwareVersion = null)
        {
            var measurement = new EdwinTrend();

            using (var memoryStream = new MemoryStream(data))
            using (var stream = new BinaryReader(memoryStream))
            {
                measurement.Timestamp = stream.ReadUInt32().ToLittleEndian();
                // The null check comes first, so a missing version never reaches the conversion to
                // EdwinVersion and selects the older layout instead.
                if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
                {
                    // Sample Idx is UInt32
                    measurement.Idx = stream.ReadUInt32().ToLittleEndian();
                    // After the 8-byte header come AccRMS, Peak and VelRMS at 2 bytes each, four
                    // race indices, Kurtosis and Skewness at 2 bytes each, a temperature byte and
                    // a flag byte, 24 bytes in all. Peak stays unscaled here, and a VelRMS raw
                    // value of 1500 becomes 1.5.
                    measurement.AccRMS = stream.ReadInt16().ToLittleEndian() / 2048f;
                    measurement.Peak = stream.ReadInt16().ToLittleEndian();
                    measurement.VelRMS = stream.ReadInt16().ToLittleEndian() / 1000f;
                    // Casting each byte to sbyte makes values above 127 negative, so 0xFF becomes
                    // -1.
                    measurement.IndexInnerRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexOuterRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexRollerRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexCageRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.Kurtosis = (stream.ReadInt16() / 256f).ToLittleEndian();
                    measurement.Skewness = stream.ReadInt16().ToLittleEndian() / 256f;
                    measurement.TemperatureBottom = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    // The flag byte is widened to short without a signed cast, so it stays between
                    // 0 and 255.
                    measurement.BearingFlags = ((short)stream.ReadByte()).ToLittleEndian();
                }
                else
                {
                    // Sample Idx is UInt16
                    measurement.Idx = stream.ReadUInt16().ToLittleEndian();
                    // After the 6-byte header come five 2-byte values, three signed temperature
                    // bytes, a flag byte and four race indices, again 24 bytes. Here Peak is
                    // divided by 256 like Kurtosis and Skewness, so a raw 768 becomes 3.0. Only
                    // this layout fills FormFactor, TemperatureTop and TemperatureMcu.
                    measurement.AccRMS = stream.ReadInt16().ToLittleEndian() / 2048f;
                    measurement.Kurtosis = (stream.ReadInt16() / 256f).ToLittleEndian();
                    measurement.Skewness = stream.ReadInt16().ToLittleEndian() / 256f;
                    measurement.Peak = stream.ReadInt16().ToLittleEndian() / 256f;
                    measurement.FormFactor = stream.ReadInt16().ToLittleEndian() / 256f;
                    measurement.TemperatureTop = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.TemperatureBottom = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.TemperatureMcu = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.BearingFlags = ((short)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexInnerRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexOuterRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexRollerRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                    measurement.IndexCageRace = ((sbyte)stream.ReadByte()).ToLittleEndian();
                }
            }

            return measurement;
        }

        internal static List<short> BuildTimeSeries(byte[] data)
        {
            var bricks = new List<short>();

            using (var memoryStream = new MemoryStream(data))
            using (var stream = new BinaryReader(memoryStream))
            {
                // Reads data.Length / 2 Int16 samples, so a trailing odd byte is dropped: 7 bytes
                // give 3 samples, and an empty buffer gives an empty list.
                for (var i = 0; i < data.Length / 2; i++)
                {
                    bricks.Add(stream.ReadInt16().ToLittleEndian());
                }
            }

            return bricks;
        }

        /// <summary>
        /// Reads a 32-byte settings block in the order EncodeSettings writes it: six UInt32 values
        /// (24 bytes) followed by four UInt16 values (8 bytes).
        /// </summary>
        internal static EdwinSettings BuildSettings(byte[] data)
        {
            var settings = new EdwinSettings();
            using (var memoryStream = new MemoryStream(data))
            using (var stream = new BinaryReader(memoryStream))
            {
                settings.Speed = stream.ReadUInt32().ToLittleEndian();
                settings.NoOfRollers = stream.ReadUInt32().ToLittleEndian();
                settings.RollerDiameter = stream.ReadUInt32().ToLittleEndian();
                settings.CupAngle = stream.ReadUInt32().ToLittleEndian();
                settings.PitchDiameter = stream.ReadUInt32().ToLittleEndian();
                settings.FFTSettings = stream.ReadUInt32().ToLittleEndian();
                settings.Range = stream.ReadUInt16().ToLittleEndian();
                settings.MeasFreq = stream.ReadUInt16().ToLittleEndian();
                settings.SampleRate = stream.ReadUInt16().ToLittleEndian();
                settings.Flags = stream.ReadUInt16().ToLittleEndian();
            }

            return settings;
        }
    }
}
#pragma warning restore 1591
