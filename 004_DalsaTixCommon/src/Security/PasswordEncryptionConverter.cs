using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Agility.Common.Validation;

namespace DalsaTix.Common.Security
{
    /// <summary>
    /// Provides old password encryption.
    /// </summary>
    public static class PasswordEncryptionConverter
    {
        public static string DecryptPassword(string dataToDecrypt, string password)
        {
            string passwordString = string.Empty;

            if (!string.IsNullOrEmpty(dataToDecrypt) && dataToDecrypt.Length > 12)
            {
                var salt = dataToDecrypt.Substring(dataToDecrypt.Length - 12);
                passwordString = DecryptUsingPassword(dataToDecrypt.Substring(0, dataToDecrypt.Length - 12), password, salt);
            }

            return passwordString;
        }

        /// <summary>
        /// Decrypts the string value which was encrypted by EncryptUsingPassword with the provided password,
        /// salt value, and other constants. The salt value is base-64 and is Guid value. Since the salt
        /// needs to be the same value as when the string was encrypted, the salt value is accepted as
        /// the parameter. This version uses just SHA1 to hash the password that is supplied.
        /// </summary>
        /// <param name="inputText">encrypted string to decrypt. Must not be NULL or empty</param>
        /// <param name="password">password used to decrypt from the encrypted string</param>
        /// <param name="saltValue">salt value used to encrypt. When NULL or empty, a salt is derived from the password length</param>
        /// <returns>Decrypted string from the encrypted input.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Had to port as it is without changing much")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Had to port as it is without changing much")]
        public static string DecryptUsingPassword(string inputText, string password, string saltValue)
        {
            // Validate parameters
            ArgumentValidator.ValidateStringForNotNullOrEmpty("inputText", inputText);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("password", password);

            const string HASH_ALGORITHM = "SHA1";
            const int ITERATION_COUNTS = 100;

            // Create the key object.
            RijndaelManaged symmetricKey = new RijndaelManaged();
            byte[] encryptedBytes = Convert.FromBase64String(inputText);

            // Generate the salt needed to construct the key.
            byte[] saltBytes = null;
            if (string.IsNullOrEmpty(saltValue))
            {
                saltBytes = Encoding.ASCII.GetBytes(password.Length.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                saltBytes = Convert.FromBase64String(saltValue);
            }

            // Calculate the key from the password and salt
            PasswordDeriveBytes parameterBytes = new PasswordDeriveBytes(password, saltBytes, HASH_ALGORITHM, ITERATION_COUNTS);

            // Create a decryptor that uses the key.
            symmetricKey.Mode = CipherMode.CBC;
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(parameterBytes.GetBytes(32), parameterBytes.GetBytes(16));
            using (MemoryStream memoryStream = new MemoryStream(encryptedBytes))
            {
                // Decrypt the data
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    byte[] decryptedBytes = new byte[encryptedBytes.Length];
                    int decryptedByteCount = cryptoStream.Read(decryptedBytes, 0, decryptedBytes.Length);
                    return Encoding.UTF8.GetString(decryptedBytes, 0, decryptedByteCount);
                }
            }
        }

    }
}
