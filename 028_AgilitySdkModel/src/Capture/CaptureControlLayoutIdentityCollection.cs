using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a collection of capture control layout identities. These identities are the server id of the
  /// capture control layout, along with its name.
  /// </summary>
  [CollectionDataContract(Name = "CaptureControlLayoutIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureControlLayoutIdentityCollection : BaseCollection<CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureControlLayoutIdentityCollection" /> class.
    /// </summary>
    public CaptureControlLayoutIdentityCollection() : base()
    {
    }
    #endregion
  }
}
