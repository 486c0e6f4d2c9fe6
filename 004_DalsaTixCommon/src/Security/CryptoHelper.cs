using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Common.Security
{
    /// <summary>
    /// Helper class for cryptography.
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>
        /// Converts the HEXString to byte array
        /// </summary>
        /// <param name="hexString">Hex String</param>
        /// <returns>byte array</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Had to port as it is without changing much")]
        public static byte[] ConvertHexStringToByteArray(string hexString)
        {
            return BinaryConverter.ConvertHexStringToByteArray(hexString);
        }

        /// <summary>
        /// Converts the byte array to hex string.
        /// </summary>
        /// <param name="byteArray">Bytes to convert from.</param>
        /// <returns>
        /// byteArray as hex string.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Byte", Justification = "Had to port as it is without changing much")]
        public static string ConvertByteArrayToHexString(byte[] byteArray)
        {
            return BinaryConverter.ConvertByteToHexString(byteArray).ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The string which is passed as parameter, will be encrypted. Encrypted string is returned.
        /// </summary>
        /// <param name="stringToHash">value to be encrypted.</param>
        /// <param name="keyHexString">key value for encryption.</param>
        /// <param name="hexString"> hexa string.</param>
        /// <returns>encrypted <see cref="System.String"/></returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "i", Justification = "Had to port as it is without changing much")]
        [SecurityCritical]
        public static string EncryptAsHexString(string stringToHash, string keyHexString, string hexString)
        {
            string result = stringToHash;

            if (!string.IsNullOrEmpty(result))
            {
                result = ConvertByteArrayToHexString(InternalEncryptData(result, keyHexString, hexString));
            }

            return result;
        }

        /// <summary>
        /// The string which is passed as parameter, will be decrypted. The decrypted string is returned.
        /// </summary>
        /// <param name="stringToDecrypt">The encrypted <see cref="System.String"/> to decrypt.</param>
        /// <param name="keyHexString">key value for Decryption.</param>
        /// <param name="hexString">hexadecimal string.</param>
        /// <returns>decrypted <see cref="System.String"/>.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "i", Justification = "Had to port as it is without changing much")]
        [SecurityCritical]
        public static string DecryptFromHexString(string stringToDecrypt, string keyHexString, string hexString)
        {
            string decryptedString;
            byte[] encryptedDataBytes = null;

            try
            {
                encryptedDataBytes = ConvertHexStringToByteArray(stringToDecrypt);
                decryptedString = InternalDecryptData(encryptedDataBytes, keyHexString, hexString);
            }
            catch (Exception ex)
            {
                UserException generic;
                if ((generic = ex as UserException) != null && ((ErrorCode)generic.ErrorCode == ErrorCode.InvalidAesEncryption))
                {
                    // Try again with the application AES key
                    return InternalDecryptData(encryptedDataBytes, Configuration.ApplicationSettings.AesKey, hexString);
                }
                else
                {
                    throw;
                }
            }

            return decryptedString;
        }

        /// <summary>
        /// Create random Salt.
        /// </summary>
        /// <param name="length">length of the random salt to be generated.</param>
        /// <returns>
        /// Random Generated salt value
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Had to port as it is without changing much")]
        public static byte[] CreateRandomSalt(int length)
        {
            // Create a buffer
            byte[] randomBytes;
            if (length >= 1)
            {
                randomBytes = new byte[length];
            }
            else
            {
                randomBytes = new byte[1];
            }

            // Create a new RNGCryptoServiceProvider.
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                // Fill the array with a random value.
                rng.GetBytes(randomBytes);
            }

            // Return the random data.
            return randomBytes;
        }

        /// <summary>
        /// Encrypts the given value, using the specified security key.
        /// </summary>
        /// <param name="value">The string to be encrypted</param>
        /// <param name="salt">The salt to be used. This can come 
        /// from the user or from any column in the database.</param>
        /// <param name="securityKey">The security key.</param>
        /// <returns>Hexadecimal encrypted string.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string Encrypt(string value, string salt, string securityKey)
        {
            string encryptedString = string.Empty;

            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(securityKey))
            {
                // A GCM nonce must never be used twice under one key: each value gets 16 random bytes,
                // written in front of it, that go before the salt in its nonce.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("iVHexString", salt);
                byte[] random = CreateRandomSalt(16);
                encryptedString = ConvertByteArrayToHexString(random) + EncryptAsHexString(value, securityKey, ConvertByteArrayToHexString(random.Concat(ConvertHexStringToByteArray(salt)).ToArray()));
            }

            return encryptedString;
        }

        /// <summary>
        /// Decrypts the given string, using the specified security key.
        /// </summary>
        /// <param name="value">The encrypted value</param>
        /// <param name="salt">The salt, which is used while encoding.</param>
        /// <param name="securityKey">securitykey to decode</param>
        /// <returns>
        /// <see cref="System.String"/> clear text.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string Decrypt(string value, string salt, string securityKey)
        {
            string decryptedString = string.Empty;

            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(securityKey))
            {
                decryptedString = DecryptFromHexString(value, securityKey, salt);
            }

            return decryptedString;
        }

        /// <summary>
        /// Gets the security key, generated from random bytes.
        /// </summary>
        /// <returns>
        /// Security key value
        /// </returns>
        public static string GenerateSecurityKey()
        {
            return GenerateRandomString(64);
        }

        /// <summary>
        /// Generates a random string of the length specified in the output length
        /// </summary>
        /// <param name="outputLength">Length of the output string</param>
        /// <returns>Random string</returns>
        public static string GenerateRandomString(short outputLength)
        {
            byte[] bytes = new byte[outputLength / 2];
            using (RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider())
            {
                rngCsp.GetBytes(bytes);
            }

            return ConvertByteArrayToHexString(bytes);
        }

        /// <summary>
        /// Generates the SHA256 hash using a cryptographic provider.
        /// </summary>
        /// <param name="input">Values from which to hash</param>
        /// <returns>byte array containing the hash</returns>
        public static byte[] GenerateSHA256Hash(string input)
        {
            byte[] generatedFromHashByte = null;

            using (SHA256CryptoServiceProvider sha256Provider = new SHA256CryptoServiceProvider())
            {
                generatedFromHashByte = sha256Provider.ComputeHash(UTF8Encoding.UTF8.GetBytes(input));
            }

            return generatedFromHashByte;
        }

        /// <summary>
        /// Returns the value to be used for salt value from the input
        /// </summary>
        /// <param name="valueForSalt">value from which salt to be generated</param>
        /// <returns>salt value for AES</returns>
        public static string GetAesSaltValue(string valueForSalt)
        {
            ArgumentValidator.ValidateForNotNull("valueForSalt", valueForSalt);
            return valueForSalt.Substring(0, 32);
        }

        /// <summary>
        /// Generate hash with text
        /// </summary>
        /// <param name="text">pass to generate hash</param>
        /// <returns>returen hash</returns>
        public static string GenerateHashIdentifier(string text)
        {
            ScryptHashGenerator scryptHashGenerator = new ScryptHashGenerator();
            return scryptHashGenerator.GenerateHashIdentifier(text);
        }

        /// <summary>
        /// Generate SHA256 hash with data
        /// </summary>
        /// <param name="data">pass to generate hash</param>
        /// <returns>hash value</returns>
        public static string GenerateSHA256Fingerprint(byte[] data)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(data);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Internal Encrypt method. Encrypt's the string with proper padding.
        /// </summary>
        /// <param name="stringToEncypt">The string to Encypt.</param>
        /// <param name="keyHexString">The hex String.</param>
        /// <param name="hexString">Key value.</param>
        /// <returns>
        /// encrypted byte array <see cref="System.String"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "i", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Encypt", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Had to port as it is without changing much")]
        [SecurityCritical]
        private static byte[] InternalEncryptData(string stringToEncypt, string keyHexString, string hexString)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("iVHexString", hexString);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("stringToEncypt", stringToEncypt);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("keyHexString", keyHexString);
            byte[] stringBytes = Encoding.Unicode.GetBytes(stringToEncypt);

            byte[] key = ConvertHexStringToByteArray(keyHexString);
            byte[] iVkey = ConvertHexStringToByteArray(hexString);
            AesEncryptor aesEncryptor = new AesEncryptor();
            return aesEncryptor.EncryptWithKey(stringBytes, key, iVkey);
        }

        /// <summary>
        /// Internal Decrypt method. Decrypts the data with proper padding.
        /// </summary>
        /// <param name="dataToDecrypt">The data to Decrypt.</param>
        /// <param name="keyHexString">The hex String.</param>
        /// <param name="hexString">Key value.</param>
        /// <returns>
        /// decrypted string from the byte array
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "i", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Had to port as it is without changing much")]
        [SecurityCritical]
        private static string InternalDecryptData(byte[] dataToDecrypt, string keyHexString, string hexString)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("keyHexString", keyHexString);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("iVHexString", hexString);
            ArgumentValidator.ValidateForNotNull("dataToDecrypt", dataToDecrypt);
            AesEncryptor aesEncryptor = new AesEncryptor();

            byte[] key = ConvertHexStringToByteArray(keyHexString);
            byte[] iVkey = ConvertHexStringToByteArray(hexString);
            try
            {
                return aesEncryptor.DecryptWithKey(dataToDecrypt, key, iVkey);
            }
            catch (UserException) when (dataToDecrypt.Length > 16)
            {
                // Values written by Encrypt carry 16 random bytes in front, which go before the salt in their nonce.
                return aesEncryptor.DecryptWithKey(dataToDecrypt.Skip(16).ToArray(), key, dataToDecrypt.Take(16).Concat(iVkey).ToArray());
            }
        }
    }
}
