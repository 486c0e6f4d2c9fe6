/*
 * Obscures strings by XOR-ing each character with a position-dependent key, (incrementor + index)
 * % modulo, and carries the result as Base64 of its UTF-8 bytes. EncryptString XORs and then
 * encodes; DecryptString undoes the encoding and applies the same XOR, which restores each
 * character because XOR with an equal key cancels out. The two methods share only the two
 * constructor values.
 */
using System;
using System.Text;

namespace Transformation.Encryption.StringCiphers
{
    internal sealed class XORStringCipher : IStringCipher
    {
        private readonly int _incrementor;

        private readonly int _modulo;

        /// <summary>The constructor.</summary>
        /// <param name="incrementor">The incrementor.</param>
        /// <param name="modulo">The modulo.</param>
        public XORStringCipher(int incrementor, int modulo)
        {
            _incrementor = incrementor;
            _modulo = modulo;
        }

        /// <summary>The DecryptString.</summary>
        /// <param name="cipherText">The cipherText<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string DecryptString(string cipherText)
        {
            // Null and empty input pass through unchanged, so Base64 decoding never sees them.
            if (string.IsNullOrEmpty(cipherText)) return cipherText;
            byte[] bytes = Convert.FromBase64String(cipherText);
            char[] utfBytes = Encoding.UTF8.GetChars(bytes);
            char[] charValue = XorChars(utfBytes);
            return new string(charValue);
        }

        /// <summary>The EncryptString.</summary>
        /// <param name="plainText">The plainText<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string EncryptString(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) return plainText;
            var charValue = plainText.ToCharArray();
            char[] bytes = XorChars(charValue);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(bytes));
        }

        /// <summary>The XorChars.</summary>
        /// <param name="charValue">The charValue<see cref="char[]"/>.</param>
        /// <returns>The <see cref="char[]"/>.</returns>
        private char[] XorChars(char[] charValue)
        {
            var bufferLength = (uint)charValue.Length;
            var result = new char[bufferLength];
            for (uint i = 0; i < bufferLength; i++)
            {
                // The key cycles through modulo values. With incrementor 3 and modulo 5, positions
                // 0 to 5 get keys 3, 4, 0, 1, 2, 3, so 'A' (65) at position 0 becomes 66, 'B'. A
                // modulo of zero throws DivideByZeroException.
                int codeChar = (int)((_incrementor + i) % _modulo);
                result[i] = (char)(charValue[i] ^ codeChar);
            }
            return result;
        }
    }
}
