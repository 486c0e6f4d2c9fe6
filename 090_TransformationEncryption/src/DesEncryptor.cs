/*
 * Holds a DES key and IV and decrypts Base64 text by building a new DESStringCipher per call. Null
 * or empty input returns an empty string without using the key.
 */
#region Using Directives

using System.Security;
using Transformation.Encryption.StringCiphers;

#endregion

namespace Transformation.Encryption
{
    public class DesEncryptor
    {
        public byte[] Key;
        public byte[] Iv;

        [SecurityCritical]
        public DesEncryptor(byte[] key, byte[] iv)
        {
            Key = key;
            Iv = iv;
        }

        [SecurityCritical]
        public string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            var cipher = new DESStringCipher(Key, Iv);
            return cipher.DecryptString(text);
        }
    }
}
