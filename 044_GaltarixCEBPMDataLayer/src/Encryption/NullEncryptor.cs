/*
 * Implements IEncryptor as a pass-through: Encrypt and Decrypt both copy input to output
 * unchanged, starting from the input's current position.
 */
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Encryption
{
    internal class NullEncryptor : IEncryptor
    {
        public void Encrypt(Stream input, Stream output)
        {
            input.CopyTo(output);
        }

        public void Decrypt(Stream input, Stream output)
        {
            input.CopyTo(output);
        }
    }
}
