namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Collection of <see cref="OAuthClientCertificateSettings"/>.
  /// </summary>
  [CollectionDataContract]
  public class OAuthClientCertificateSettingsCollection : BaseCollection<OAuthClientCertificateSettings>
  {

  }
}
