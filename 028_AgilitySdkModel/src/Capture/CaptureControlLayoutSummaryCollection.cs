using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a collection of capture control layout summaries. This form of the collection is used for containment
  /// inside a configuration item, and is suitable for management APIs.
  /// </summary>
  [CollectionDataContract(Name = "CaptureControlLayoutSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureControlLayoutSummaryCollection : BaseCollection<CaptureControlLayoutSummary, DalsaTix.Core.Model.Capture.CaptureControlLayoutSummary>
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the<see cref="CaptureControlLayoutSummaryCollection"/> class.
    /// </summary>
    public CaptureControlLayoutSummaryCollection()
      : base()
    {
    }
    #endregion
  }
}
