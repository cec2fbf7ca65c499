using System;
using System.Linq;
using System.Text;
using PCLCrypto;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    /// <summary>
    /// Utils class containing useful methods for the CoMo apps
    /// </summary>
    internal class CoMoSensorUtils
    {
        /// <summary>
        /// Computes the checksum used when writing the Sensor config 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static UInt16 ComputeChecksum(Byte[] data)
        {
            int b, i;
            // CRC-16 starting at 0xFFFF with the reflected polynomial 0x8408, processing each byte
            // from the low bit up.
            int crc = 0xFFFF;
            int polynomial = 0x8408;
            // Empty input returns 0 instead of the final value of the CRC algorithm.
            if (data.Length == 0)
            {
                return 0;
            }

            foreach (byte crcByte in data)
            {
                i = 0;
                b = 0xFF & crcByte;
                while (i < 8)
                {
                    if (((crc & 0x01) ^ (b & 0x01)) != 0)
                    {
                        crc = (crc >> 1) ^ polynomial;
                    }
                    else
                    {
                        crc = crc >> 1;
                    }
                    i++;
                    b = b >> 1;
                }
            }
            // The result is inverted, then its two bytes are swapped before the caller writes it
            // little-endian.
            crc = ~crc;
            crc = (crc << 8) | ((crc >> 8) & 0xFF);
            return (UInt16)(crc & 0xFFFF);
        }

        /// <summary>
        /// MD5 hash function to hash the provided string
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static String CalculateSha1Hash(String input)
        {
            // step 1, calculate MD5 hash from input
            IHashAlgorithmProvider sha = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(PCLCrypto.HashAlgorithm.Md5);
            byte[] hash = sha.HashData(Encoding.UTF8.GetBytes(input));

            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();

        }
    }
}
