namespace DalsaTix.Common.Utilities
{
    using System;
    using DalsaTix.Common.Security;

    /// <summary>
    /// Derives an API key from a text (a licence serial number and product code): the hex string
    /// of the text's SHA-256 hash, so the same text always gives the same key.
    /// </summary>
    public class ApiKeyGenerator
    {
        public string GenerateApiKey(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            return BinaryConverter.ConvertByteToHexString(CryptoHelper.GenerateSHA256Hash(input));
        }
    }
}
