using DalsaTix.Common.Security;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// The reader a package password is encrypted for.
    /// </summary>
    public enum PasswordType
    {
        Server,
        Transformation
    }

    /// <summary>
    /// Encrypts the passwords a package carries in its settings.
    /// </summary>
    public static class Password
    {
        /// <summary>
        /// Encrypts the value with the server's security key, salted by the password type, so a
        /// value encrypted for one reader does not read as the other's.
        /// </summary>
        public static string Encrypt(string value, PasswordType passwordType)
        {
            return PasswordEncryption.EncryptBasedOnId(value, passwordType.ToString().PadRight(32, '0'), GlobalSettings.SecurityKey);
        }
    }
}
