// Stands in for CryptSharp's SCrypt (CryptSharp is not served): the scrypt key derivation,
// handed on to BouncyCastle's implementation.
using System;

namespace CryptSharp.Utility
{
    public static class SCrypt
    {
        /// <summary>
        /// Derives a key of derivedKeyLength bytes from key and salt with scrypt (cost N, block
        /// size r, parallelization p). maxThreads only limits how the work is spread; the result
        /// does not depend on it.
        /// </summary>
        public static byte[] ComputeDerivedKey(byte[] key, byte[] salt, int cost, int blockSize, int parallel, int? maxThreads, int derivedKeyLength)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (salt == null)
            {
                throw new ArgumentNullException("salt");
            }

            return Org.BouncyCastle.Crypto.Generators.SCrypt.Generate(key, salt, cost, blockSize, parallel, derivedKeyLength);
        }
    }
}
