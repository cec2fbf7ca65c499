/*
 * Streams a firmware image, after skipping the file header, in blocks that are each cut into
 * packages of at most Otau.MaxPayload bytes. StreamNext returns the next package and starts a new
 * block when the current one is used up; it shrinks the last block to what remains of the image
 * and returns null after that block. RestartBlock rewinds within the current block so the next
 * StreamNext resends from a given package, and Close releases both streams.
 */
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Otau;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers
{
    public class FirmwareWriter
    {
        private bool _isInitial;

        private bool _isRestarted;

        private int _fileImageSize;

        private int _txTotalBlockCount;
        private int _txTotal;
        private int _txPackageCount;

        private byte _sequenceNumber;

        private MemoryStream _firmwareStream;
        private MemoryStream _blockStream;

        private byte[] _blockBytes;

        private int _blockSize;
        private int _txSize;

        private bool _isLastBlock;

        public FirmwareWriter(byte[] dataToWrite, int fileImageSize)
        {
            _isInitial = true;

            _fileImageSize = fileImageSize;
            _txTotalBlockCount = 0;
            _txTotal = 0;

            _firmwareStream = new MemoryStream(dataToWrite.Skip(Otau.FileHeaderSize).ToArray());
            _blockSize = Otau.FileBlockSize;
        }

        public byte[] StreamNext()
        {
            LogUtils.Log($"Tl={_txTotal} PkgCt={_txPackageCount}", LogLevel.Debug, GetType().Name, "StreamNext");

            if (!_isInitial)
            {
                if (_isRestarted)
                {
                    _isRestarted = false;

                    return StreamNextPackage();
                }

                // The previous package's size is counted only here, on the following call, which
                // lets the restart path above skip it and resend from the rewound point.
                _txPackageCount += _txSize;

                _sequenceNumber++;

                if (_txPackageCount < _blockSize)
                {
                    return StreamNextPackage();
                }

                if (_isLastBlock)
                {
                    return null;
                }

                // e.g. a 250-byte image with 100-byte blocks: after 100 bytes are read, 150
                // remain, so a full block follows; after 200, 50 remain, so the last block shrinks
                // to 50.
                if ((_fileImageSize - _txTotalBlockCount) <= _blockSize)
                {
                    _isLastBlock = true;
                    _blockSize = _fileImageSize - _txTotalBlockCount;
                }
            }
            else
            {
                _isInitial = false;
            }

            return StreamNextBlock();
        }

        /// <summary>
        /// Rewinds to package restartSequenceNumber of the current block by rereading the saved
        /// block bytes and skipping that many full packages, so a block must have been read first.
        /// _txTotal is not rolled back, so Position also counts resent bytes.
        /// </summary>
        public void RestartBlock(byte restartSequenceNumber)
        {
            _isRestarted = true;

            _blockStream?.Dispose();

            _blockStream = new MemoryStream(_blockBytes);

            var discard = new byte[Otau.MaxPayload];
            for (var i = 0; i < restartSequenceNumber; i++)
            {
                _blockStream.Read(discard, 0, Otau.MaxPayload);
            }

            _sequenceNumber = restartSequenceNumber;
            _txSize = Otau.MaxPayload;

            _txPackageCount = restartSequenceNumber*Otau.MaxPayload;
        }

        public void Close()
        {
            _firmwareStream?.Dispose();
            _blockStream?.Dispose();
        }

        private byte[] StreamNextBlock()
        {
            _blockBytes = new byte[_blockSize];
            var readLength = _firmwareStream.Read(_blockBytes, 0, _blockSize);

            _txTotalBlockCount += readLength;

            _txSize = Otau.MaxPayload;
            _sequenceNumber = 0;
            _txPackageCount = 0;

            _blockStream?.Dispose();

            _blockStream = new MemoryStream(_blockBytes);

            return StreamNextPackage();
        }

        private byte[] StreamNextPackage()
        {
            // The final package of a block carries the remainder, e.g. a 50-byte block with
            // 16-byte payloads goes out as 16, 16, 16 and 2.
            if ((_blockSize - _txPackageCount) < Otau.MaxPayload)
            {
                _txSize = _blockSize - _txPackageCount;
            }

            _txTotal += _txSize;
            var result = new byte[_txSize];
            _blockStream.Read(result, 0, _txSize);
            return result;
        }

        public int Position
        {
            get { return _txTotal; }
        }

        public int Size
        {
            get { return _fileImageSize; }
        }

        public byte BlockSequenceNo
        {
            get { return _sequenceNumber; }
        }
    }
}
