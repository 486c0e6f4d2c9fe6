using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Cryptography;
using Agility.Common.Validation;

namespace DalsaTix.Common.Security
{
    /// <summary>
    /// Provides password encryption.
    /// </summary>
    public static class PasswordEncryption
    {
        /// <summary>
        /// Gets the hash password, generated from user password,salt and securityKey for SHA1 password hashing algorithm and password,salt for scrypt password hashing algorithm
        /// </summary>
        /// <param name="password">User password</param>
        /// <param name="salt">salt value</param>
        /// <param name="passwordHashingAlgorithm">PasswordHashingAlgorithm</param>
        /// <param name="securityKey">securityKey</param>
        /// <returns>Hashed Password</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required as for now in some places we are not passing securitykey for hashing")]
        [SecurityCritical]
        public static string HashPassword(string password, string salt, PasswordHashingAlgorithm passwordHashingAlgorithm, string securityKey = "")
        {
            if (!string.IsNullOrEmpty(password))
            {
                switch (passwordHashingAlgorithm)
                {
                    case PasswordHashingAlgorithm.SHA1:
                        SHA1HashGenerator sha1HashGenerator = new SHA1HashGenerator();
                        return sha1HashGenerator.GenerateHash(password, salt);
                    case PasswordHashingAlgorithm.Scrypt:
                        ScryptHashGenerator scryptHashGenerator = new ScryptHashGenerator();
                        return scryptHashGenerator.GenerateHash(password, salt, securityKey);
                }
            }

            return password;
        }

        /// <summary>
        /// Hashed Password validation
        /// </summary>
        /// <param name="passwordToValidate">password to validate</param>
        /// <param name="hashedPassword">Hashed Password</param>
        /// <param name="salt">Salt value</param>
        /// <param name="passwordHashingAlgorithm">PasswordHashingAlgorithm</param>
        /// <param name="securityKey">securityKey</param>
        /// <returns>boolean value</returns>
        [SecurityCritical]
        public static bool ValidateHashedPassword(string passwordToValidate, string hashedPassword, string salt, PasswordHashingAlgorithm passwordHashingAlgorithm, string securityKey)
        {
            switch (passwordHashingAlgorithm)
            {
                case PasswordHashingAlgorithm.SHA1:
                    SHA1HashGenerator sha1HashGenerator = new SHA1HashGenerator();
                    return sha1HashGenerator.CompareHash(passwordToValidate, hashedPassword, salt);
                case PasswordHashingAlgorithm.Scrypt:
                    ScryptHashGenerator scryptHashGenerator = new ScryptHashGenerator();
                    return scryptHashGenerator.CompareHash(passwordToValidate, hashedPassword, salt, securityKey);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Encrypts the given password.
        /// </summary>
        /// <param name="password"> password to Encrypt.</param>
        /// <param name="salt">salt for Encryption.</param>
        /// <param name="securityKey">security Key.</param>
        /// <returns>encrypted password.</returns>
        [SecurityCritical]
        public static string EncryptPassword(string password, string salt, string securityKey)
        {
            if (!string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(salt))
            {
                password = Encrypt(password, salt, securityKey);
            }

            return password;
        }

        /// <summary>
        /// Decrypts the given encrypted password.
        /// </summary>
        /// <param name="dataToDecrypt">encrypted password.</param>
        /// <param name="salt">to get the clear text.</param>
        /// <param name="securityKey">security key to get clear text.</param>
        /// <returns>clear text password.</returns>
        [SecurityCritical]
        public static string DecryptPassword(string dataToDecrypt, string salt, string securityKey)
        {
            string decryptedString = string.Empty;

            if (!string.IsNullOrEmpty(dataToDecrypt))
            {
                decryptedString = Decrypt(dataToDecrypt, salt, securityKey);
            }

            return decryptedString;
        }

        /// <summary>
        /// Encrypts the given input string using AES algorithm, with the specified salt.
        /// </summary>
        /// <param name="inputString">string value to encrypt</param>
        /// <param name="salt">String used to return the encrypted
        /// string. It needs to be the same value for encrypt and 
        /// decrypt. Generally it can be user input or database column values.</param>
        /// <param name="securityKey">security Key</param>
        /// <returns>Hexadecimal encrypted string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Required")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string Encrypt(string inputString, string salt, string securityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("salt", salt);
            salt = salt.Substring(0, 32);
            return CryptoHelper.Encrypt(inputString, salt, securityKey);
        }

        /// <summary>
        /// Encrypts the given input string using the application AES key
        /// </summary>
        /// <param name="inputString">string value to encrypt</param>
        /// <param name="salt">String used to return the encrypted
        /// string. It needs to be the same value for encrypt and 
        /// decrypt. Generally it can be user input or database column values.</param>
        /// <returns>Hexadecimal encrypted string.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string LicenseEncrypt(string inputString, string salt)
        {
            return CryptoHelper.Encrypt(inputString, salt, Configuration.ApplicationSettings.AesKey);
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
        /// Encrypts the given input string based on the id with the specified security key
        /// </summary>
        /// <param name="inputString">Input string to be encrypted</param>
        /// <param name="id">Id string the input text is based on. This is used as salt.</param>
        /// <param name="securityKey">Security key to be used</param>
        /// <returns>Encrypted value</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string EncryptBasedOnId(string inputString, string id, string securityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", id);
            string salt = GetAesSaltValue(id);
            string encryptedString = string.Empty;

            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(securityKey))
            {
                encryptedString = CryptoHelper.EncryptAsHexString(inputString, securityKey, salt);
            }

            return encryptedString;
        }

        /// <summary>
        /// Decrypts the given encrypted string, using AES algorithm, with the specified salt.
        /// </summary>
        /// <param name="inputString">a string value which has to be decrypted.</param>
        /// <param name="salt">A value which is used to return the encrypted string .
        /// It needs to be the same value for encrypt and 
        /// decrypt. Generally it can be user input or database column values.</param>
        /// <param name="securityKey">security Key.</param>
        /// <returns>decrypted string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Required")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string Decrypt(string inputString, string salt, string securityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("salt", salt);
            salt = salt.Substring(0, 32);
            return CryptoHelper.Decrypt(inputString, salt, securityKey);
        }

        /// <summary>
        /// Decrypts the given input string using the application AES key, with the specified salt.
        /// </summary>
        /// <param name="inputString">a string value which has to be decrypted.</param>
        /// <param name="salt">A value which is used to return the encrypted string .
        /// It needs to be the same value for encrypt and 
        /// decrypt. Generally it can be user input or database column values.</param>
        /// <returns>decrypted string.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string LicenseDecrypt(string inputString, string salt)
        {
            return CryptoHelper.Decrypt(inputString, salt, Configuration.ApplicationSettings.AesKey);
        }

        /// <summary>
        /// Decrypts the given input string based on the id with the specified security key
        /// </summary>
        /// <param name="inputString">Input encrypted string</param>
        /// <param name="id">Id string the input text is based on. This is used as salt.</param>
        /// <param name="securityKey">security Key.</param>
        /// <returns>Decrypted value</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to identify")]
        [SecurityCritical]
        public static string DecryptBasedOnId(string inputString, string id, string securityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", id);
            string salt = GetAesSaltValue(id);
            string decryptedString = string.Empty;

            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(securityKey))
            {
                decryptedString = CryptoHelper.DecryptFromHexString(inputString, securityKey, salt);
            }

            return decryptedString;
        }

        /// <summary>
        /// Mask an Acccess key such that last 5 characters are exposed. This can be used to obfuscate a sensative token in logs
        /// which may be useful to indicate "active" token. EG '***************da3d0'
        /// </summary>
        /// <param name="accessKeyToMask">Access Key to mask</param>
        /// <returns>Masked access key</returns>
        public static string MaskAccessKey(string accessKeyToMask)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("accessKeyToMask", accessKeyToMask);
            string maskedKey = string.Empty;

            if (accessKeyToMask.Length > 5)
            {
                maskedKey = "***************" + accessKeyToMask.Substring(accessKeyToMask.Length - 5);
            }
            else
            {
                maskedKey = "***************" + accessKeyToMask;
            }

            return maskedKey;
        }
    }
}
