/*
 * Holds an incrementor and a modulo and decrypts text by passing them to a new XORStringCipher per
 * call. Null or empty input returns an empty string without building one.
 */
using System.Security;
using Transformation.Encryption.StringCiphers;

namespace Transformation.Encryption
{
    public class XorEncryptor
    {
        private readonly int _incrementor;
        private readonly int _modulo;

        public XorEncryptor(int incrementor, int modulo)
        {
            _incrementor = incrementor;
            _modulo = modulo;
        }

        public string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            var cipher = new XORStringCipher(_incrementor, _modulo);
            return cipher.DecryptString(text);
        }
    }
}
