// Stands in for CryptSharp's SCrypt (CryptSharp is not served): the scrypt key derivation of RFC 7914,
// for every cost a power of 2 (1 included, which BouncyCastle's implementation refuses).
using System;
using System.Linq;
using System.Security.Cryptography;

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

            if (cost < 1 || (cost & (cost - 1)) != 0)
            {
                throw new ArgumentOutOfRangeException("cost", "Cost parameter N must be a power of 2");
            }

            byte[] b = Pbkdf2(key, salt, parallel * 128 * blockSize);
            for (int i = 0; i < parallel; i++)
            {
                SMix(b, i * 128 * blockSize, blockSize, cost);
            }

            return Pbkdf2(key, b, derivedKeyLength);
        }

        /// <summary>PBKDF2-HMAC-SHA256 with one iteration.</summary>
        private static byte[] Pbkdf2(byte[] key, byte[] salt, int length)
        {
            var output = new byte[length];
            using (var hmac = new HMACSHA256(key))
            {
                for (int i = 0; i * 32 < length; i++)
                {
                    byte[] block = hmac.ComputeHash(salt.Concat(new[] { (byte)((i + 1) >> 24), (byte)((i + 1) >> 16), (byte)((i + 1) >> 8), (byte)(i + 1) }).ToArray());
                    Array.Copy(block, 0, output, i * 32, Math.Min(32, length - i * 32));
                }
            }

            return output;
        }

        private static void SMix(byte[] b, int offset, int r, int n)
        {
            var x = new uint[32 * r];
            Buffer.BlockCopy(b, offset, x, 0, 128 * r);
            var v = new uint[n][];
            for (int i = 0; i < n; i++)
            {
                v[i] = x;
                x = BlockMix(x, r);
            }

            for (int i = 0; i < n; i++)
            {
                uint[] vj = v[x[(2 * r - 1) * 16] & (uint)(n - 1)];
                x = BlockMix(x.Select((w, k) => w ^ vj[k]).ToArray(), r);
            }

            Buffer.BlockCopy(x, 0, b, offset, 128 * r);
        }

        private static uint[] BlockMix(uint[] b, int r)
        {
            var y = new uint[b.Length];
            var x = new uint[16];
            Array.Copy(b, (2 * r - 1) * 16, x, 0, 16);
            for (int i = 0; i < 2 * r; i++)
            {
                for (int k = 0; k < 16; k++)
                {
                    x[k] ^= b[i * 16 + k];
                }

                Salsa208(x);
                Array.Copy(x, 0, y, ((i % 2) * r + i / 2) * 16, 16);
            }

            return y;
        }

        private static void Salsa208(uint[] b)
        {
            var x = (uint[])b.Clone();
            for (int i = 0; i < 8; i += 2)
            {
                x[4] ^= R(x[0] + x[12], 7); x[8] ^= R(x[4] + x[0], 9); x[12] ^= R(x[8] + x[4], 13); x[0] ^= R(x[12] + x[8], 18);
                x[9] ^= R(x[5] + x[1], 7); x[13] ^= R(x[9] + x[5], 9); x[1] ^= R(x[13] + x[9], 13); x[5] ^= R(x[1] + x[13], 18);
                x[14] ^= R(x[10] + x[6], 7); x[2] ^= R(x[14] + x[10], 9); x[6] ^= R(x[2] + x[14], 13); x[10] ^= R(x[6] + x[2], 18);
                x[3] ^= R(x[15] + x[11], 7); x[7] ^= R(x[3] + x[15], 9); x[11] ^= R(x[7] + x[3], 13); x[15] ^= R(x[11] + x[7], 18);
                x[1] ^= R(x[0] + x[3], 7); x[2] ^= R(x[1] + x[0], 9); x[3] ^= R(x[2] + x[1], 13); x[0] ^= R(x[3] + x[2], 18);
                x[6] ^= R(x[5] + x[4], 7); x[7] ^= R(x[6] + x[5], 9); x[4] ^= R(x[7] + x[6], 13); x[5] ^= R(x[4] + x[7], 18);
                x[11] ^= R(x[10] + x[9], 7); x[8] ^= R(x[11] + x[10], 9); x[9] ^= R(x[8] + x[11], 13); x[10] ^= R(x[9] + x[8], 18);
                x[12] ^= R(x[15] + x[14], 7); x[13] ^= R(x[12] + x[15], 9); x[14] ^= R(x[13] + x[12], 13); x[15] ^= R(x[14] + x[13], 18);
            }

            for (int i = 0; i < 16; i++)
            {
                b[i] += x[i];
            }
        }

        private static uint R(uint a, int b) => (a << b) | (a >> (32 - b));
    }
}
