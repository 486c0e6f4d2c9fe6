using System;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  /// <summary>
  /// Encrypts and decrypts the secret values of an export connector's setup (deployment properties)
  /// the way its setup data does, so values a setup script saved can be read and written back.
  /// </summary>
  public sealed class AscentDataCryptoAdapter
  {
    private readonly IReleaseSetupDataAdapter setupData;

    private AscentDataCryptoAdapter(IReleaseSetupDataAdapter setupData)
    {
      this.setupData = setupData;
    }

    /// <summary>Gets the crypto adapter of the setup data.</summary>
    /// <param name="setupData">The connector's setup data.</param>
    /// <returns>The adapter.</returns>
    public static AscentDataCryptoAdapter GetDataCryptoAdapter(IReleaseSetupDataAdapter setupData)
    {
      if (setupData == null)
      {
        throw new ArgumentNullException("setupData");
      }

      return new AscentDataCryptoAdapter(setupData);
    }

    /// <summary>Encrypts a value; null or empty stays as it is.</summary>
    public string Encrypt(string value)
    {
      return string.IsNullOrEmpty(value) ? value : this.setupData.encrypt(value);
    }

    /// <summary>Decrypts a value; null or empty stays as it is.</summary>
    public string Decrypt(string value)
    {
      return string.IsNullOrEmpty(value) ? value : this.setupData.decrypt(value);
    }
  }
}
