/*
 * Produces a salted SHA-1 digest of text as a string, and checks text against a stored digest by
 * recomputing it.
 */
namespace DalsaTix.Common.Security
{
    using System.Security.Cryptography;
    using System.Text;
    using DalsaTix.Common.Utilities;
    using Agility.Common.Validation;

    public class SHA1HashGenerator
    {
        public string GenerateHash(string text, string salt)
        {
            // The salt is appended after the text; string concatenation treats null as empty, so
            // null inputs hash like empty ones.
            text = text + salt;

            var textBytes = Encoding.Unicode.GetBytes(text);

            return BinaryConverter.ConvertByteToHexString(this.ComputeHash(textBytes));
        }

        public bool CompareHash(string text, string originalHash, string salt)
        {
            // Ordinal string comparison, so the stored hash must match the generated one exactly,
            // including letter case.
            return this.GenerateHash(text, salt) == originalHash;
        }

        private byte[] ComputeHash(byte[] text)
        {
            byte[] computedHash = null;
            using (HashAlgorithm algorigthm = new SHA1CryptoServiceProvider())
            {
                computedHash = algorigthm.ComputeHash(text);
                algorigthm.Clear();
            }

            return computedHash;
        }
    }
}
