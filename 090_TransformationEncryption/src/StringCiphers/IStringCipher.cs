/*
 * Contract pairing string encryption with the decryption that reverses it.
 */
namespace Transformation.Encryption.StringCiphers
{
    public interface IStringCipher
    {
        string EncryptString(string plainText);
        string DecryptString(string cipherText);
    }
}
