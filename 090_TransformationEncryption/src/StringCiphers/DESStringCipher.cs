/*
 * Encrypts strings to Base64 and back with DES through CryptoStream, using the key and IV given at
 * construction; the DES provider needs both to be 8 bytes. Text goes through the default UTF-8 of
 * StreamWriter and StreamReader. Null or empty input is returned unchanged in both directions.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Transformation.Encryption.StringCiphers
{
    internal sealed class DESStringCipher : IStringCipher
    {
        private readonly byte[] _desIv;
        private readonly byte[] _desKey;

        public DESStringCipher(byte[] desKey, byte[] desIv)
        {
            _desKey = desKey;
            _desIv = desIv;
        }

        public string EncryptString(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return plainText;

            using (var service = new DESCryptoServiceProvider())
            {
                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream,
                        service.CreateEncryptor(_desKey, _desIv), CryptoStreamMode.Write))
                    {
                        using (var writer = new StreamWriter(cryptoStream))
                        {
                            writer.Write(plainText);
                            writer.Flush();
                            // Forces the final padded block into memoryStream before it is read,
                            // because the method returns while cryptoStream is still open.
                            cryptoStream.FlushFinalBlock();
                            writer.Flush();
                            // GetBuffer returns the whole backing array, so Length limits the
                            // output to the bytes written. For example, "abc" pads to 8 bytes,
                            // which is 12 Base64 characters.
                            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int) memoryStream.Length);
                        }
                    }
                }
            }
        }

        public string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;

            using (var service = new DESCryptoServiceProvider())
            {
                using (var memoryStream = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream,
                        service.CreateDecryptor(_desKey, _desIv), CryptoStreamMode.Read))
                    {
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            // Padding is removed at the end of the stream; a wrong key or IV
                            // usually throws CryptographicException here.
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
