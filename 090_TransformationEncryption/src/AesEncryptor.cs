/*
 * Encrypts and decrypts with AES in GCM mode through BouncyCastle, returning raw bytes, or text as
 * UTF-16 bytes wrapped in Base64. Each path builds a GcmBlockCipher whose key must be exactly
 * keySize/8 bytes (32 by default) and whose nonce is the caller's vector. Output is the ciphertext
 * followed by the authentication tag, which DoFinal checks on decryption. The string overloads
 * turn their key and vector into a SHA-256 key and UTF-8 vector bytes with
 * Utils.ConvertKeyAndIvToBytes. An instance stores such a key and vector; its own encrypt puts 12
 * fresh random bytes in front of each message, and its decrypt falls back to reading that prefix.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using System.Text;

namespace Transformation.Encryption
{
    public class AesEncryptor
    {
        public const int DEFAULT_KEY_BIT_SIZE = 256; // Set default key bit size to 256
        public const int DEFAULT_MAC_BIT_SIZE = 128; // 128-bit MAC for AES-GCM
        private const int NONCE_RANDOM_BYTE_SIZE = 12; // random part of the nonce of each message of an instance


        /// <summary>
        /// Holds the 32-byte SHA-256 key when built from strings; it is null after the
        /// parameterless constructor until set, and then the instance encrypt and decrypt methods
        /// throw.
        /// </summary>
        public byte[] KeyAsBytes;

        /// <summary>
        /// UTF-8 bytes of the init vector string; the whole nonce when passed to the static
        /// overloads, and the tail after the random prefix in the instance encrypt.
        /// </summary>
        public byte[] InitVectorAsBytes;
        
        [SecurityCritical]
        public AesEncryptor(string key, string initVector)
        {
            (var keyAsBytes, var initVectorAsBytes) =  Utils.ConvertKeyAndIvToBytes(key, initVector);
            KeyAsBytes = keyAsBytes;
            InitVectorAsBytes = initVectorAsBytes;
        }

        [SecurityCritical]
        public AesEncryptor()
        {
        }

        [SecurityCritical]
        public static string DecryptWithKey(byte[] encryptedMessage, byte[] key, byte[] vector)
        {
            // Fixes a 256-bit key and a 128-bit tag, and reads the plaintext back as UTF-16,
            // matching callers that encrypt Encoding.Unicode bytes.
            byte[] message = DecryptMessage(encryptedMessage, key, vector, DEFAULT_KEY_BIT_SIZE, DEFAULT_MAC_BIT_SIZE);
            return Encoding.Unicode.GetString(message);
        }

        [SecurityCritical]
        public static byte[] DecryptMessage(byte[] encryptedMessage, byte[] key, byte[] vector, int keySize = AesEncryptor.DEFAULT_KEY_BIT_SIZE, int macSize = AesEncryptor.DEFAULT_MAC_BIT_SIZE)
        {
            // Any failure, including a wrong key size or a tag mismatch in DoFinal, comes out as a
            // plain Exception with the original failure as InnerException.
            try
            {
                CheckKey(key, keySize);
                using (var cipherStream = new MemoryStream(encryptedMessage))
                using (var cipherReader = new BinaryReader(cipherStream))
                {
                    var cipher = new GcmBlockCipher(new AesEngine());
                    var parameters = new AeadParameters(new KeyParameter(key), macSize, vector);


                    cipher.Init(false, parameters);
                    // Reads the whole buffer. GetOutputSize then subtracts the tag, so 36 input
                    // bytes with a 128-bit tag give a 20-byte plaintext.
                    var cipherText = cipherReader.ReadBytes(encryptedMessage.Length);
                    var plainText = new byte[cipher.GetOutputSize(cipherText.Length)];
                    var retLen = cipher.ProcessBytes(cipherText, 0, cipherText.Length, plainText, 0);
                    // DoFinal decrypts the buffered tail and compares the tag; on a mismatch it
                    // throws InvalidCipherTextException instead of returning data.
                    cipher.DoFinal(plainText, retLen);
                    return plainText;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error in Decryption", ex);
            }
        }

        [SecurityCritical]
        public static byte[] EncryptWithKey(byte[] messageToEncrypt, byte[] key, byte[] vector, int keySize = AesEncryptor.DEFAULT_KEY_BIT_SIZE, int macSize = AesEncryptor.DEFAULT_MAC_BIT_SIZE)
        {
            var cipher = InitializeGcmBlockCipher(key, vector, keySize, macSize, true);

            var encryptedBytes = new byte[cipher.GetOutputSize(messageToEncrypt.Length)];
            var retLen = cipher.ProcessBytes(messageToEncrypt, 0, messageToEncrypt.Length, encryptedBytes, 0);
            cipher.DoFinal(encryptedBytes, retLen);

            using (var combinedStream = new MemoryStream())
            using (var binaryWriter = new BinaryWriter(combinedStream))
            {
                // BinaryWriter.Write(byte[]) adds no length prefix, so the result equals
                // encryptedBytes and DecryptMessage can read it whole.
                binaryWriter.Write(encryptedBytes);
                return combinedStream.ToArray();
            }
        }

        private static GcmBlockCipher InitializeGcmBlockCipher(byte[] key, byte[] vector, int keySize, int macSize,
            bool forEncryption)
        {
            CheckKey(key, keySize);
            var cipher = new GcmBlockCipher(new AesEngine());

            // Zero means use the default: 8 times the 16-byte AES block gives a 128-bit tag. The
            // string overloads pass 0, so they always produce 16-byte tags.
            if (macSize == 0)
            {
                macSize = 8 * cipher.GetBlockSize();
            }


            var parameters = new AeadParameters(new KeyParameter(key), macSize, vector);
            cipher.Init(forEncryption, parameters);
            return cipher;
        }

        [SecurityCritical]
        public static string EncryptUsingAesGcm(string text, byte[] key, byte[] vector,
            int keySize = AesEncryptor.DEFAULT_KEY_BIT_SIZE, int macSize = 0)
        {
            var cipher = InitializeGcmBlockCipher(key, vector, keySize, macSize, true);

            // UTF-16 little-endian uses two bytes per character. For example, "hi" becomes 4
            // bytes, 20 with the tag, and 28 Base64 characters.
            var inputBytes = Encoding.Unicode.GetBytes(text);

            var encrypted = new byte[cipher.GetOutputSize(inputBytes.Length)];
            var retLen = cipher.ProcessBytes(inputBytes, 0, inputBytes.Length, encrypted, 0);
            cipher.DoFinal(encrypted, retLen);

            return Convert.ToBase64String(encrypted);
        }

        [SecurityCritical]
        public static string EncryptUsingAesGcm(string text, string key, string initVector,
            int keySize = AesEncryptor.DEFAULT_KEY_BIT_SIZE, int macSize = 0)
        {
            (var keyArray, var vectorArray) =  Utils.ConvertKeyAndIvToBytes(key, initVector);
            // Passes the default key size and a zero MAC size, so the result matches calling the
            // byte overload with the derived key and vector.
            return EncryptUsingAesGcm(text, keyArray, vectorArray, AesEncryptor.DEFAULT_KEY_BIT_SIZE, 0);
        }

        [SecurityCritical]
        public string EncryptUsingAesGcm(string text)
        {
            EnsureKeyAndInitVectorAreSet();
            // A GCM nonce must never be used twice under one key: each message gets random bytes,
            // written in front of it, that go before the init vector in its nonce.
            var random = new byte[NONCE_RANDOM_BYTE_SIZE];
            // A fresh generator is used per call. The 12 bytes become both the front of the nonce
            // and the first 12 bytes of the output.
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(random);
            }

            // Nonce example: 12 random bytes plus a 16-byte vector make a 28-byte nonce, which GCM
            // accepts and reduces internally with GHASH.
            var encrypted = Convert.FromBase64String(EncryptUsingAesGcm(text, KeyAsBytes, random.Concat(InitVectorAsBytes).ToArray(), AesEncryptor.DEFAULT_KEY_BIT_SIZE, 0));
            // Output layout, Base64 encoded as one block: 12 random bytes, then the ciphertext,
            // then the 16-byte tag.
            return Convert.ToBase64String(random.Concat(encrypted).ToArray());
        }

        [SecurityCritical]
        public static string DecryptUsingAesGcm(string text, byte[] key, byte[] vector,
            int keySize = AesEncryptor.DEFAULT_KEY_BIT_SIZE, int macSize = 0)
        {
            var cipher = InitializeGcmBlockCipher(key, vector, keySize, macSize, false);

            var inputBytes = Convert.FromBase64String(text);

            var decrypted = new byte[cipher.GetOutputSize(inputBytes.Length)];
            var retLen = cipher.ProcessBytes(inputBytes, 0, inputBytes.Length, decrypted, 0);
            cipher.DoFinal(decrypted, retLen);

            return Encoding.Unicode.GetString(decrypted);
        }

        [SecurityCritical]
        public static string DecryptUsingAesGcm(string text, string key, string initVector,
            int keySize = AesEncryptor.DEFAULT_KEY_BIT_SIZE, int macSize = 0)
        {
            var keyArray = Utils.ConvertKeyAndIvToBytes(key, initVector);
            return DecryptUsingAesGcm(text, keyArray.Item1, keyArray.Item2, AesEncryptor.DEFAULT_KEY_BIT_SIZE, 0);
        }

        [SecurityCritical]
        public string DecryptUsingAesGcm(string text)
        {
            EnsureKeyAndInitVectorAreSet();
            try
            {
                // First treats the text as written by the static encrypt, with the stored vector
                // alone as the nonce.
                return DecryptUsingAesGcm(text, KeyAsBytes, InitVectorAsBytes, AesEncryptor.DEFAULT_KEY_BIT_SIZE, 0);
            }
            catch (InvalidCipherTextException) when (Convert.FromBase64String(text).Length > NONCE_RANDOM_BYTE_SIZE)
            {
                // Messages written by EncryptUsingAesGcm(text) carry the random part of their nonce in front.
                var message = Convert.FromBase64String(text);
                // Splits off the first 12 bytes and rebuilds the nonce as prefix plus stored
                // vector; a second tag failure propagates. Messages of 12 bytes or fewer skip this
                // branch, so the first exception is rethrown.
                return DecryptUsingAesGcm(Convert.ToBase64String(message, NONCE_RANDOM_BYTE_SIZE, message.Length - NONCE_RANDOM_BYTE_SIZE), KeyAsBytes,
                    message.Take(NONCE_RANDOM_BYTE_SIZE).Concat(InitVectorAsBytes).ToArray(), AesEncryptor.DEFAULT_KEY_BIT_SIZE, 0);
            }
        }

        /// <summary>
        /// Both instance methods call this first, so they throw before any cipher work when either
        /// array is null.
        /// </summary>
        public void EnsureKeyAndInitVectorAreSet()
        {
            if (KeyAsBytes == null)
                throw new Exception(nameof(DecryptUsingAesGcm) + "() - Key is not set.");

            if (InitVectorAsBytes == null)
                throw new Exception(nameof(DecryptUsingAesGcm) + "() - Init vector is not set.");
        }

        [SecurityCritical]
        private static void CheckKey(byte[] key, int keySize)
        {
            // Only the length is checked: keySize 256 needs 32 bytes and 128 needs 16. A null key
            // also fails.
            if (key == null || key.Length != keySize / 8) throw new Exception("Invalid Key Size");
        }
    }
}
