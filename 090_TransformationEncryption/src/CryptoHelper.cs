#region Using Directives

using System;
using System.Linq;
using System.Security;
using System.Text;

#endregion

namespace Transformation.Encryption
{
    public class CryptoHelper
    {
        [SecurityCritical]
        public static string Encrypt(string value, string salt, string securityKey)
        {
            string encryptedValue = string.Empty;

            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(securityKey))
            {
                encryptedValue = EncryptAsHexString(value, securityKey,
                    salt);
            }

            return encryptedValue;
        }

        private static readonly char[] HexChars = "0123456789ABCDEF".ToCharArray();

        public static string ConvertByteArrayToHexString(byte[] byteArray)
        {
            // Check for null input
            if (byteArray == null || byteArray.Length == 0)
            {
                return string.Empty; // Return an empty string for null or empty input
            }

            // Pre-allocate a character array for the hex string
            var hexChars = new char[byteArray.Length * 2];

            int charIndex = 0;
            foreach (byte b in byteArray)
            {
                hexChars[charIndex++] = HexChars[(b >> 4) & 0xF]; // High nibble
                hexChars[charIndex++] = HexChars[b & 0xF];       // Low nibble
            }

            return new string(hexChars); // Create a string from the char array
        }

        public static byte[] ConvertHexStringToByteArray(string hexValue)
        {
            // Check for null input or odd length
            if (string.IsNullOrEmpty(hexValue) || hexValue.Length % 2 != 0)
            {
                throw new ArgumentException("Hex string must be non-null and have an even length.", nameof(hexValue));
            }

            // Pre-allocate the output array
            byte[] byteArray = new byte[hexValue.Length / 2];

            for (int i = 0; i < byteArray.Length; i++)
            {
                // Convert two hex characters into one byte
                byteArray[i] = (byte)((HexCharToValue(hexValue[2 * i]) << 4) |
                                      (HexCharToValue(hexValue[2 * i + 1])));
            }

            return byteArray;
        }

        private static int HexCharToValue(char hexChar)
        {
            return hexChar >= '0' && hexChar <= '9' ? hexChar - '0' :
                hexChar >= 'A' && hexChar <= 'F' ? hexChar - 'A' + 10 :
                hexChar - 'a' + 10;
        }

        public static string PaddingToLength(string value, int length)
        {
            // If the value is longer than the desired length, truncate it
            if (value.Length >= length)
            {
                return value.Substring(0, length);
            }

            // An empty value cannot be repeated, so return it as is
            if (value.Length == 0)
            {
                return value;
            }

            // Repeat the value to exceed the desired length, then truncate
            return string.Concat(Enumerable.Repeat(value, (length / value.Length) + 1)).Substring(0, length);
        }

        public static string ConvertToHexString(string value, int paddingLength)
        {
            return ConvertByteArrayToHexString(Encoding.UTF8.GetBytes(PaddingToLength(value, paddingLength)));
        }

        public static string ConvertToHexString2(string value, int paddingLength)
        {
            return PaddingToLength(ConvertByteArrayToHexString(Encoding.UTF8.GetBytes(value)), paddingLength);
        }

        [SecurityCritical]
        private static string EncryptAsHexString(string stringToHash, string keyHexString, string hexString)
        {
            if (!string.IsNullOrEmpty(stringToHash))
            {
                var data = EncryptData(stringToHash, keyHexString, hexString);
                return ConvertByteArrayToHexString(data);
            }

            return stringToHash;
        }

        [SecurityCritical]
        private static byte[] EncryptData(string stringToEncrypt, string keyHexString, string hexString)
        {
            var data = Encoding.Unicode.GetBytes(stringToEncrypt);
            var keyBytes = ConvertHexStringToByteArray(keyHexString);
            var ivBytes = ConvertHexStringToByteArray(hexString);

            return AesEncryptor.EncryptWithKey(data, keyBytes, ivBytes);
        }
    }
}
