/*
 * Encrypts and decrypts streams with AES under a key derived from the password string given to the
 * constructor. Encrypt draws a fresh random 32-byte salt, derives a 32-byte key and a 16-byte IV
 * from it, and writes the salt followed by the ciphertext. Decrypt reads that layout back, derives
 * the key and IV again from the stored salt, and writes the plain bytes to its output.
 */
namespace Galtarix.CEBPM.DataLayer.Encryption
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;

  class AesEncryptor : IEncryptor
  {
    #region Fields

    /// <summary>
    /// Salt length in bytes, also reused as the derived key length, so keys are 32 bytes (AES-256);
    /// Decrypt expects this many salt bytes at the start of its input.
    /// </summary>
    private const int SaltSize = 32;

    private readonly string _key;
    #endregion

    #region Constructors

    public AesEncryptor(string key)
    {
      _key = key;
    }
    #endregion

    #region IEncryptor Members

    public void Encrypt(Stream input, Stream output)
    {
      if (input == null)
      {
        throw new ArgumentNullException("input");
      }

      // This constructor generates a random salt of SaltSize bytes per call, so encrypting the
      // same input twice gives different output.
      using (var rfc = new Rfc2898DeriveBytes(_key, SaltSize))
      {
        var salt = rfc.Salt;
        // The key is drawn before the IV, and Decrypt draws them in the same order; swapping the
        // order on one side would derive different bytes.
        var key = rfc.GetBytes(SaltSize);
        var iv = rfc.GetBytes(16);
        var cryptoStream = new MemoryStream();

        using (var crypt = new AesManaged())
        {
          using (var encrypt = crypt.CreateEncryptor(key, iv))
          {
            // Disposing the CryptoStream flushes the final padded block into the memory buffer, so
            // the buffer is complete only after this block ends.
            using (var cs = new CryptoStream(cryptoStream, encrypt, CryptoStreamMode.Write))
            {
              input.CopyTo(cs);
            }

            // The salt is written first and unencrypted so that Decrypt can recover it from the
            // first 32 bytes.
            output.Write(salt, 0, salt.Length);

            //// NOTE: We do not wrap output in CryptoStream since as of .NET 4.0 error "Length 
            //// cannot be calculated for specified transform mode" is reproduced.
            var cryptoStreamBuffer = cryptoStream.ToArray();
            output.Write(cryptoStreamBuffer, 0, cryptoStreamBuffer.Length);
          }
        }
      }
    }

    public void Decrypt(Stream input, Stream output)
    {
      if (input == null)
      {
        throw new ArgumentNullException("input");
      }
      
      var ms = new MemoryStream();
      input.CopyTo(ms);
      var buffer = ms.ToArray();
      // The whole input is buffered and split; for example, an 80-byte input gives bytes 0–31 as
      // salt and bytes 32–79 as ciphertext.
      var salt = buffer.Take(SaltSize).ToArray();
      var encrypted = buffer.Skip(SaltSize).Take(buffer.Length - SaltSize).ToArray();

      using (var rfc = new Rfc2898DeriveBytes(_key, salt))
      {
        var key = rfc.GetBytes(SaltSize);
        var iv = rfc.GetBytes(16);

        using (var crypt = new AesManaged())
        {
          using (var decrypt = crypt.CreateDecryptor(key, iv))
          {            
            using (var msDecrypt = new MemoryStream(encrypted))
            {
              using (var csDecrypt = new CryptoStream(msDecrypt, decrypt, CryptoStreamMode.Read))
              {
                csDecrypt.CopyTo(output);
              }
            }            
          }
        }
      }
    }
    #endregion
  }
}
