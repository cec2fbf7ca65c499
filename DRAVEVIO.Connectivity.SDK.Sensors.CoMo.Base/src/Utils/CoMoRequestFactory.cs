using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    /// <summary>
    /// Helps build Command Requests
    /// </summary>
    class CoMoRequestFactory
    {
        /// <summary>
        /// Builds the request used for authentication
        /// </summary>
        /// <param name="passkey">Token for authentication</param>
        /// <returns></returns>
        public static Byte[] BuildAuthenticateRequest(String passkey)
        {
            Byte[] passkeyRequest = CoMoEncoder.EncodeAuthenticatePasskey(new CoMoPasskey()
            {
                UserRequest = 1, // 1 == WRITE
                SensorReply = 0,
                Role = 3, // Admin - This is the only role used at the Monitoring Point
                Passkey = EncryptPasskey(passkey),
                LockoutTime = 0
            });

            // Header fields: read/write flag 1, end-of-transfer 1, sequence 0, type 0, subtype 0.
            return BuildRequest(1, 1, 0, 0, 0, passkeyRequest);
        }

        /// <summary>
        /// Builds the request for reading trend data from a specified timestamp 
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static Byte[] BuildReadTrendDataRequest(UInt32 timestamp)
        {
            // The timestamp goes out as four raw bytes after the 2-byte header.
            Byte[] readRequestData = BitConverter.GetBytes(timestamp.ToLittleEndian());
            return BuildRequest(1, 1, 0, 0, 0, readRequestData);

        }

        /// <summary>
        /// Builds the request when requesting a read operation
        /// </summary>
        /// <param name="type"></param>
        /// <param name="subtype"></param>
        /// <returns></returns>
        public static Byte[] BuildReadRequest(Byte type = 0, Byte subtype = 0)
        {
            return BuildRequest(1, 1, 0, type, subtype);
        }

        /// <summary>
        /// Builds a request for writing data
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="type"></param>
        /// <param name="subtype"></param>
        /// <returns></returns>
        public static Byte[] BuildWriteRequest(CoMoWriter writer, Byte type = 0, Byte subtype = 0)
        {
            // Sends only the next slice of writer.Data, starting after the bytes already sent, so
            // a long payload goes out over several frames with their own sequence number and
            // end-of-transfer flag.
            var payloadData = writer.Data.Skip(writer.TxByteCount).Take(writer.GetNextTxByteCount()).ToArray();
            return BuildRequest(0, writer.GetEot(), writer.GetSequenceNumber(), type, subtype, payloadData);
        }

        /// <summary>
        /// Builds a request for writing multiple bytes
        /// </summary>
        /// <param name="payloadData"></param>
        /// <param name="type"></param>
        /// <param name="subtype"></param>
        /// <returns></returns>
        public static Byte[] BuildWriteRequest(Byte[] payloadData, Byte type = 0, Byte subtype = 0)
        {
            // A single-frame write sets end-of-transfer to 1 and sequence to 0.
            return BuildRequest(0, 1, 0, type, subtype, payloadData);
        }

        /// <summary>
        /// Builds a request for writing one single byte
        /// </summary>
        /// <param name="payloadData"></param>
        /// <param name="type"></param>
        /// <param name="subtype"></param>
        /// <returns></returns>
        public static Byte[] BuildWriteRequest(Byte payloadData, Byte type = 0, Byte subtype = 0)
        {
            return BuildWriteRequest(new Byte[] { payloadData }, type, subtype);
        }

        /// <summary>
        /// Finalizing method that puts together the request based on different base data.
        /// </summary>
        /// <param name="isReadOrWrite"></param>
        /// <param name="eot"></param>
        /// <param name="sequenceNumber"></param>
        /// <param name="type"></param>
        /// <param name="subtype"></param>
        /// <param name="payloadData"></param>
        /// <returns></returns>
        private static Byte[] BuildRequest(UInt16 isReadOrWrite, UInt16 eot, UInt16 sequenceNumber, UInt16 type = 0, UInt16 subtype = 0,
                                           Byte[] payloadData = null)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                // Byte 0 layout: bit 0 read/write, bit 1 end-of-transfer, bits 2-3 sequence, bits
                // 4-7 type. No masking is done, so values outside those widths spill into the
                // neighbouring fields or are cut off by the cast. Example: write, end 1, seq 2,
                // type 3 gives 0x3A.
                bw.Write((Byte)(isReadOrWrite | (eot << 1) | (sequenceNumber << 2) | (type << 4)));
                bw.Write((Byte)(subtype | 0));
                // Read requests carry no payload and are only the 2-byte header.
                if (payloadData != null)
                {
                    bw.Write(payloadData);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Encrypts the passkey to be used with the authentication request
        /// </summary>
        /// <param name="passkey"></param>
        /// <returns></returns>
        private static byte[] EncryptPasskey(String passkey)
        {
            // The passkey is copied into 32 zero-padded bytes, not encrypted. A null passkey, or
            // one whose UTF-8 form exceeds 32 bytes, returns null.
            if (passkey != null)
            {
                var result = new byte[32];

                var pswdBytes = Encoding.UTF8.GetBytes(passkey);

                if (pswdBytes.Length <= 32)
                {
                    Array.Copy(pswdBytes, result, pswdBytes.Length);
                    return result;
                }
            }
            return null;            
        }
    }
}
