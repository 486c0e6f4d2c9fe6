using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Galtarix.DORDALIX.Utils.IO;

namespace Galtarix.DORDALIX.DataManager.Coordinator
{
    /// <summary>
    /// Encrypts stored index data and masked settings with AES under the installation key, a
    /// 256-bit key kept in the shared config folder ("dordalix.key2") and made on first use.
    /// Encrypted text is "ENC2:" followed by the Base64 of the IV and the cipher text.
    /// </summary>
    public static class SecureDataHelper
    {
        private const string Prefix = "ENC2:";
        private const string KeyFileName = "dordalix.key2";
        private static readonly object KeyLock = new object();

        /// <summary>
        /// When false (the "DataStoreType" setting), index data is stored as plain text.
        /// </summary>
        public static bool IsSecure { get; set; }

        private static string KeyFilePath
        {
            get { return Path.Combine(DordalixPathUtil.GetDordalixSharedConfigFolder(), KeyFileName); }
        }

        /// <summary>
        /// The installation key, or null when none is stored yet.
        /// </summary>
        public static byte[] ReadKey2()
        {
            var path = KeyFilePath;
            return File.Exists(path) ? Convert.FromBase64String(File.ReadAllText(path).Trim()) : null;
        }

        private static byte[] GetOrCreateKey()
        {
            lock (KeyLock)
            {
                var key = ReadKey2();
                if (key == null)
                {
                    using (var aes = Aes.Create())
                    {
                        aes.KeySize = 256;
                        aes.GenerateKey();
                        key = aes.Key;
                    }

                    File.WriteAllText(KeyFilePath, Convert.ToBase64String(key));
                }

                return key;
            }
        }

        public static string EncryptData(string data)
        {
            if (data == null)
            {
                return null;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = GetOrCreateKey();
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(data);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    var all = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
                    return Prefix + Convert.ToBase64String(all);
                }
            }
        }

        public static string DecryptData(string data)
        {
            if (data == null || !data.StartsWith(Prefix, StringComparison.Ordinal))
            {
                return data;
            }

            var all = Convert.FromBase64String(data.Substring(Prefix.Length));
            using (var aes = Aes.Create())
            {
                aes.Key = GetOrCreateKey();
                var iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(all, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        /// <summary>
        /// Encrypts index data when IsSecure is on; otherwise it is stored as given.
        /// </summary>
        public static string EncryptXmlData(string xml)
        {
            return IsSecure ? EncryptData(xml) : xml;
        }

        /// <summary>
        /// Decrypts encrypted text; plain text is returned as it is.
        /// </summary>
        public static string DecryptXmlData(string data)
        {
            return DecryptData(data);
        }
    }
}

namespace Galtarix.DORDALIXLib.Security
{
    public static class SecurityHelper
    {
        /// <summary>
        /// Whether user look-ups query the whole Active Directory forest rather than one domain.
        /// </summary>
        public static bool ADForestQuery { get; set; }
    }
}
