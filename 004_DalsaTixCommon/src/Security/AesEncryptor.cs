/*
 * Encrypts and decrypts with AES in GCM mode through BouncyCastle, with the key size and
 * authentication tag size fixed per instance. The string overloads wrap the byte methods:
 * EncryptWithKey takes a Base64 key and vector and returns Base64, while DecryptWithKey takes raw
 * bytes and decodes UTF-16 text. The vector is not written into the output, so the caller must
 * keep it and pass the same one to decrypt.
 */
namespace DalsaTix.Common.Security
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Security;
    using System.Text;
    using DalsaTix.Common.ErrorHandling;
    using Org.BouncyCastle.Crypto;
    using Org.BouncyCastle.Crypto.Engines;
    using Org.BouncyCastle.Crypto.Modes;
    using Org.BouncyCastle.Crypto.Parameters;
    using Agility.Common.Validation;

    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "OK")]
    public class AesEncryptor
    {
        public const int DefaultKeyBitSize = 256;

        public const int DefaultMacBitSize = 128;

        public const int DefaultInitializationVectorBitSize = 128;

        /// <summary>
        /// Expected key length in bits; CheckKey requires key.Length to equal keySize / 8.
        /// </summary>
        private readonly int keySize;

        /// <summary>
        /// Authentication tag length in bits handed to GCM; it must be the same for encryption and
        /// decryption.
        /// </summary>
        private readonly int macSize;

        [SecurityCritical]
        public AesEncryptor()
            : this(DefaultKeyBitSize, DefaultMacBitSize)
        {
        }

        [SecurityCritical]
        public AesEncryptor(int keyBitSize, int macBitSize)
        {
            this.keySize = keyBitSize;
            this.macSize = macBitSize;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SecurityCritical]
        public string DecryptWithKey(byte[] encryptedMessage, byte[] key, byte[] vector)
        {
            ArgumentValidator.ValidateForNotNull("encryptedMessage", encryptedMessage);

            var message = this.DecryptMessage(encryptedMessage, key, vector);
            // Encoding.Unicode is UTF-16, matching the encoding used by the string EncryptWithKey.
            return Encoding.Unicode.GetString(message);
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SecurityCritical]
        public string EncryptWithKey(string messageToEncrypt, string key, string vector)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("messageToEncrypt", messageToEncrypt);

            // Both key and vector must be Base64 text; malformed input throws FormatException
            // before any encryption.
            var cryptKey = Convert.FromBase64String(key);
            var cryptVector = Convert.FromBase64String(vector);

            var message = Encoding.Unicode.GetBytes(messageToEncrypt);

            return Convert.ToBase64String(this.EncryptWithKey(message, cryptKey, cryptVector));
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SecurityCritical]
        public byte[] DecryptMessage(byte[] encryptedMessage, byte[] key, byte[] vector)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("encryptedMessage", encryptedMessage);
                ArgumentValidator.ValidateForNotNull("vector", vector);

                this.CheckKey(key);

                using (var cipherStream = new MemoryStream(encryptedMessage))
                using (var cipherReader = new BinaryReader(cipherStream))
                {
                    var cipher = new GcmBlockCipher(new AesEngine());
                    var parameters = new AeadParameters(new KeyParameter(key), this.macSize, vector);

                    cipher.Init(false, parameters);
                    // Reads the whole input, which is the ciphertext followed by the tag.
                    var cipherText = cipherReader.ReadBytes(encryptedMessage.Length);
                    // For decryption the output size is the input less the tag, so 26 bytes in
                    // with a 128-bit tag gives 10 bytes of plaintext.
                    var plainText = new byte[cipher.GetOutputSize(cipherText.Length)];
                    var len = cipher.ProcessBytes(cipherText, 0, cipherText.Length, plainText, 0);
                    // DoFinal checks the tag; a wrong key or vector, or altered data, throws
                    // InvalidCipherTextException here.
                    cipher.DoFinal(plainText, len);

                    return plainText;
                }
            }
            catch (Exception ex)
            {
                // Only tag failures become a user exception with ErrorCode.InvalidCipherText;
                // argument errors and other errors are rethrown with their stack intact.
                if (ex is InvalidCipherTextException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCipherText, null);
                }

                throw;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SecurityCritical]
        public byte[] EncryptWithKey(byte[] messageToEncrypt, byte[] key, byte[] vector)
        {
            ArgumentValidator.ValidateForNotNull("messageToEncrypt", messageToEncrypt);

            this.CheckKey(key);

            var cipher = new GcmBlockCipher(new AesEngine());
            var parameters = new AeadParameters(new KeyParameter(key), this.macSize, vector);
            cipher.Init(true, parameters);

            // The output size is the message plus the tag, so a 10-byte message with a 128-bit tag
            // gives 26 bytes.
            var cipherText = new byte[cipher.GetOutputSize(messageToEncrypt.Length)];
            var len = cipher.ProcessBytes(messageToEncrypt, 0, messageToEncrypt.Length, cipherText, 0);

            cipher.DoFinal(cipherText, len);

            using (var cipherStream = new MemoryStream())
            using (var cipherWriter = new BinaryWriter(cipherStream))
            {
                // BinaryWriter writes the array's raw bytes with no length prefix, so the result
                // equals cipherText.
                cipherWriter.Write(cipherText);

                return cipherStream.ToArray();
            }
        }

        [SecurityCritical]
        private void CheckKey(byte[] key)
        {
            // With the default 256 bits, a key must be exactly 32 bytes; a null key fails the same
            // way.
            if (key == null || key.Length != this.keySize / 8)
            {
                 throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidKey));
            }
        }
    }
}
