/*
 * Helpers for sensor data: a CRC-16 that the encoders and request builders append to outgoing
 * payloads, selection of the active motor configuration, and slip, power, overload and health
 * figures derived from measurements and nameplate ratings. GetOperatingPower scales rated power by
 * the ratio of an operating slip, such as GetOperatingSlip returns, to a rated slip it derives
 * from the configuration. GetOverload expresses a power as a percentage of the rating. Every
 * method is static and keeps no state.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils
{
    internal class SensorUtils
    {
        /// <summary>
        /// This function calculates the CRC-16 (reflected polynomial 0x8408) of a block of data.
        /// The two bytes of the CRC are swapped before it is returned.
        /// </summary>
        public static ushort ComputeChecksum(byte[] data)
        {
            int data_p = 0;
            int bitbuf;
            int crc = 0xFFFF;
            const int poly = 0x8408;

            // An empty array returns 0 at once, skipping the complement and swap; a null array
            // throws on Length.
            if (data.Length == 0)
            {
                return 0;
            }

            // Bits are fed least significant first: when the CRC's low bit differs from the data
            // bit, shift and XOR the polynomial, otherwise just shift.
            foreach (byte t in data)
            {
                data_p = 0;
                bitbuf = 0xff & t;
                for (int bits = 0; bits < 8; ++bits)
                {
                    if (((crc & 1) ^ (bitbuf & 1)) != 0)
                        crc = (crc >> 1) ^ poly;
                    else
                        crc >>= 1;

                    ++data_p;
                    bitbuf >>= 1;
                }
            }

            // After the complement, the low byte moves up and the high byte down, and the mask
            // drops the sign bits that ~ spread above bit 15: a complemented value of 0x1234 is
            // returned as 0x3412.
            crc = ~crc;
            crc = (crc << 8) | ((crc >> 8) & 0xFF);
            return (ushort)(crc & 0xFFFF);
        }

        internal static SmartSensorMotorConfig GetSelectedMotorConfig(SmartSensorNameplate nameplate)
        {
            // Values 1 to 3 pick that configuration; 0 or anything above 3 falls back to
            // MotorConfig1.
            switch (nameplate.SelectedMotorConfig)
            {
                case 1:
                    return nameplate.MotorConfig1;
                case 2:
                    return nameplate.MotorConfig2;
                case 3:
                    return nameplate.MotorConfig3;
                default:
                    return nameplate.MotorConfig1;
            }
        }

        /// <summary>
        /// Pole pairs are the truncated ratio of frequency to speed, and slip is the shortfall from
        /// that many revolutions: frequency 50 and speed 24.5 give 2 pole pairs and (50 - 49) / 50
        /// = 0.02. Zero or negative input returns 0.
        /// </summary>
        internal static float GetOperatingSlip(float lineFrequency, float runningSpeed)
        {
            if (lineFrequency > 0 && runningSpeed > 0)
            {
                var polePairs = (int)(lineFrequency / runningSpeed);
                return (lineFrequency - (runningSpeed * polePairs)) / lineFrequency;
            }

            return 0.0f;
        }

        /// <summary>
        /// Rated slip is derived the same way, with Speed divided by 60: frequency 50 and speed
        /// 1470 give 24.5, so 2 pole pairs and a rated slip of (50 - 49) / 50 = 0.02. An operating
        /// slip of 0.01 then yields half of Power. A null config, or a slip that is not positive,
        /// returns 0, and a negative product is clamped to 0.
        /// </summary>
        internal static float GetOperatingPower(SmartSensorMotorConfig currentMotorConfig, float operatingSlip)
        {
            float operatingPower;
            float ratedSlip = 0.0f;
            int polePairs = 0;
            if (currentMotorConfig == null)
            {
                return 0.0f;
            }

            if (currentMotorConfig.Speed > 0)
            {
                polePairs = (int)(currentMotorConfig.LineFrequency / ((double)currentMotorConfig.Speed / 60));
            }

            if (currentMotorConfig.LineFrequency > 0)
            {
                ratedSlip = (currentMotorConfig.LineFrequency - ((currentMotorConfig.Speed * polePairs) / 60)) /
                               currentMotorConfig.LineFrequency;
            }

            if (ratedSlip > 0 && operatingSlip > 0)
            {
                operatingPower = (operatingSlip / ratedSlip) * currentMotorConfig.Power;

            }
            else
            {
                operatingPower = 0.0f;
            }

            if (operatingPower < 0)
            {
                operatingPower = 0;
            }
            return operatingPower;
        }

        /// <summary>
        /// Gives input power as a percentage of rated Power: an input of 11 against a rating of 10
        /// gives 110. A null config returns 0.
        /// </summary>
        internal static float GetOverload(float inputPower, SmartSensorMotorConfig motorConfig)
        {
            if (motorConfig == null)
            {
                return 0.0f;
            }

            float ratedPower = motorConfig.Power;
            return (inputPower / ratedPower) * 100;
        }

        /// <summary>
        /// Alarm is tested first, so it wins when both ranges match. Thresholds are strict: an
        /// overload of exactly 110 gives Warning and exactly 100 stays Ok.
        /// </summary>
        internal static short GetHealth(SmartSensorTrend trendData)
        {
            short health = Constants.SensorParameters.Health.Ok;

            if (trendData.Overload > 110 || trendData.BrokenRotor > 50 || trendData.Eccentricity > 50 || trendData.SkinTemperature > 80)
            {
                health = Constants.SensorParameters.Health.Alarm;
            }
            else if (trendData.Overload > 100 || trendData.BrokenRotor > 25 || trendData.Eccentricity > 25 || trendData.SkinTemperature > 70)
            {
                health = Constants.SensorParameters.Health.Warning;
            }
            return health;
        }
    }
}
