using System.IO;

namespace Galtarix.CEBPM.DataLayer.Encryption
{
    /// <summary>
    /// Represents interface for encryptor
    /// </summary>
    internal interface IEncryptor
    {
        /// <summary>
        /// Encrypts the input stream and copy the result to output stream.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="output">Output stream.</param>
        void Encrypt(Stream input, Stream output);

        /// <summary>
        /// Decrypts the input stream and copy the result to output stream.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="output">Output stream.</param>
        void Decrypt(Stream input, Stream output);
    }
}
