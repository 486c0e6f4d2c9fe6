using System;
using System.Security.Cryptography;
using System.Text;

namespace Transformation.Encryption
{
    public static class Utils
    {
        public static Tuple<byte[], byte[]> ConvertKeyAndIvToBytes(string symmetricKey, string initializationVector)
        {
            // Convert the symmetric key to a 256-bit byte array
            var keyBytes = Encoding.UTF8.GetBytes(symmetricKey);
            keyBytes = SHA256.Create().ComputeHash(keyBytes); // Ensure 256-bit key

            // Convert the initialization vector to a byte array
            var ivBytes = Encoding.UTF8.GetBytes(initializationVector);

            return new Tuple<byte[], byte[]>(keyBytes, ivBytes);
        }



        public static byte[] CreateSHA256(byte[] bytes)
        {
            return SHA256.Create().ComputeHash(bytes);
        }
    }
}
