// Stand-in for the PCLCrypto package: the hash algorithm providers the code opens, handed on to
// System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum HashAlgorithm
    {
        Md5
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public static class WinRTCrypto
    {
        public static HashAlgorithmProviders HashAlgorithmProvider { get; } = new HashAlgorithmProviders();
    }

    public class HashAlgorithmProviders
    {
        public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm)
        {
            // Only MD5 opens in this stub, while PCLCrypto's provider also opens SHA-1 and the
            // SHA-2 hashes.
            switch (algorithm)
            {
                case HashAlgorithm.Md5:
                    return new Md5Provider();
                default:
                    throw new NotSupportedException(algorithm.ToString());
            }
        }

        private class Md5Provider : IHashAlgorithmProvider
        {
            public byte[] HashData(byte[] data) => MD5.HashData(data);
        }
    }
}
