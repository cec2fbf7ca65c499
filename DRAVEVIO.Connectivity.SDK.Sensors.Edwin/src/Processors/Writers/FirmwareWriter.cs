/*
 * Splits a firmware image into 4096-byte payloads and hands each payload out in 128-byte chunks.
 * The caller calls StreamNext until IsEndOfPayLoad, then StepToNextPayload, and repeats until
 * IsEndOfFile. CurrentPosition is the offset inside the current payload, and
 * CurrentPayloadPosition is that payload's offset in the file.
 */
using System;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Writers
{
    public class FirmwareWriter
    {
        private const int ChunkOfDataSisze = 128;
        private const int PayloadSize = 1024 * 4;

        private readonly byte[] _firmwareByteArray;
        private byte[] _currentPayloadByteArray;

        public int CurrentPosition { get; private set; }
        public int CurrentPayloadPosition { get; private set; }

        public int FileImageSize { get; private set; }

        public FirmwareWriter(byte[] dataToWrite)
        {
            CurrentPosition = 0;
            FileImageSize = dataToWrite.Length;
            // ToArray makes a copy, so later changes to the caller's array do not affect the
            // stream.
            _firmwareByteArray = dataToWrite.ToArray();
            SetNewDataToPayload(0);
        }

        public bool IsEndOfFile()
        {
            // Example with a 5000-byte file: the second payload starts at 4096. After seven chunks
            // CurrentPosition is 896, and 4096+896=4992 is still under 5000. After the eighth
            // chunk it is 1024, giving 5120, which ends the file.
            return (CurrentPayloadPosition + CurrentPosition) >= FileImageSize;
        }

        public bool IsEndOfPayLoad()
        {
            // Compares against the full 4096-byte buffer, not against the bytes actually left in
            // the file.
            return CurrentPosition >= _currentPayloadByteArray.Length;
        }

        public byte[] StreamNext()
        {
            var output = new byte[ChunkOfDataSisze];
            // Always copies 128 bytes, so a short last payload yields chunks of zero padding.
            Array.Copy(_currentPayloadByteArray, CurrentPosition, output, 0, ChunkOfDataSisze);
            LogUtils.Log(
                string.Format("_currentPayloadPosition={0} _currentPosition={1} _fileImageSize={2}", CurrentPayloadPosition,
                    CurrentPosition, FileImageSize));

            CurrentPosition = CurrentPosition + ChunkOfDataSisze;

            return output;
        }

        public void StepToNextPayload()
        {
            SetNewDataToPayload(CurrentPayloadPosition + PayloadSize);
        }

        public bool SetNewDataToPayload(int currentPayloadPosition)
        {
            LogUtils.Log(String.Format("currentPayloadPosition NEW={0} currentPayloadPosition OLD={1}", currentPayloadPosition, CurrentPayloadPosition));
            CurrentPosition = 0;
            CurrentPayloadPosition = currentPayloadPosition;
            // A fresh zeroed buffer is created for each payload. The last payload receives only
            // the remaining bytes (5000-4096=904 in the example), and the rest of the buffer stays
            // zero.
            _currentPayloadByteArray = new byte[PayloadSize];

            if ((currentPayloadPosition + PayloadSize) <= FileImageSize)
            {
                Array.Copy(_firmwareByteArray, currentPayloadPosition, _currentPayloadByteArray, 0, PayloadSize);
            }
            else
            {
                Array.Copy(_firmwareByteArray, currentPayloadPosition, _currentPayloadByteArray, 0, FileImageSize - currentPayloadPosition);
            }

            // Always returns true.
            return true;
        }
    }
}
