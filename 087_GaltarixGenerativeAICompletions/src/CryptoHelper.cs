/*
 * Turns a plain-text value into an uppercase hex string of encrypted bytes. The salt becomes the
 * IV, the key is read as hex, and the value's UTF-16 bytes go to AesEncryptor.EncryptWithKey.
 * Encrypt is the only public entry; the private helpers convert between bytes and hex on both
 * sides of that call.
 */
using System;
using System.Globalization;
using System.Security;
using System.Text;
using Transformation.Encryption;

namespace Galtarix.GenerativeAI.Completions
{
    public class CryptoHelper
    {
        [SecurityCritical]
        public static string Encrypt(string value, string salt, string securityKey)
        {
            string str1;
            // The salt is hex-encoded here only to be decoded back to the same bytes in
            // EncryptData, so the IV equals the salt's Encoding.Default bytes; a null salt makes
            // GetBytes throw.
            string str2 = CryptoHelper.ConvertByteArrayToHexString(Encoding.Default.GetBytes(salt));
            str1 = string.Empty;
            // A null or empty value or key yields an empty string instead of encrypted output.
            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(securityKey))
                str1 = CryptoHelper.EncryptAsHexString(value, securityKey, str2);
            return str1;
        }

        private static string ConvertByteArrayToHexString(byte[] byteArray)
        {
            string str1 = string.Empty;
            for (int index = 0; index < byteArray.Length; ++index)
            {
                byte num = byteArray[index];
                string str2;
                // Pads single-digit bytes: for example 0x0A gives "a", then "0a", and the ToUpper
                // below makes it "0A".
                if ((str2 = Convert.ToString((int)(char)num, 16)).Length == 1)
                    str2 = "0" + str2;
                str1 += str2;
            }
            return str1.ToUpper(CultureInfo.InvariantCulture);
        }

        [SecurityCritical]
        private static string EncryptAsHexString(
          string stringToHash,
          string keyHexString,
          string hexString)
        {
            return !string.IsNullOrEmpty(stringToHash) ? CryptoHelper.ConvertByteArrayToHexString(CryptoHelper.EncryptData(stringToHash, keyHexString, hexString)) : stringToHash;
        }

        [SecurityCritical]
        private static byte[] EncryptData(
          string stringToEncrypt,
          string keyHexString,
          string hexString)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(stringToEncrypt);
            byte[] keyByteArray = CryptoHelper.ConvertHexStringToByteArray(keyHexString);
            byte[] ivByteArray = CryptoHelper.ConvertHexStringToByteArray(hexString);
            new AesEncryptor();
            return AesEncryptor.EncryptWithKey(bytes, keyByteArray, ivByteArray, 256, 128);
        }

        private static byte[] ConvertHexStringToByteArray(string hexValue)
        {
            int index = 0;
            // Reads two hex digits per byte; an odd-length input loses its last digit, and non-hex
            // characters make Convert.ToByte throw.
            byte[] numArray = new byte[hexValue.Length / 2];
            int startIndex = 0;
            for (; index < numArray.Length; ++index)
            {
                numArray[index] = Convert.ToByte(hexValue.Substring(startIndex, 2), 16);
                startIndex += 2;
            }
            return numArray;
        }
    }
}
