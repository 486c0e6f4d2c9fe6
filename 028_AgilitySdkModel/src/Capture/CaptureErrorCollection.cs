using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a collection of capture errors
  /// </summary>
  [CollectionDataContract(Name = "CaptureErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureErrorCollection : BaseCollection<CaptureError, DalsaTix.Core.Model.Capture.CaptureError>
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureErrorCollection" /> class.
    /// </summary>
    public CaptureErrorCollection() : base()
    {
    }
    #endregion
  }
}
