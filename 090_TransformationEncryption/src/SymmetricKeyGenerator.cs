/*
 * Produces a random 256-bit key as Base64: 32 bytes from the system generator give 44 characters.
 * The string-key overloads that take it hash it again with SHA-256.
 */
using System;
using System.Security.Cryptography;

namespace Transformation.Encryption
{
    public static class SymmetricKeyGenerator
    {
        private const int KEY_LENGTH = 32;

        public static string GenerateRandomSymmetricKey()
        {
            using (var provider = new RNGCryptoServiceProvider())
            {
                var byteArray = new byte[KEY_LENGTH];
                provider.GetBytes(byteArray);

                //convert 256 bits to string
                return Convert.ToBase64String(byteArray);
            }
        }
    }
}
