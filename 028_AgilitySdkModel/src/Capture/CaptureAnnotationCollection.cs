using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  ///<summary>
  /// Represents a collection of capture annotations
  ///</summary>
  [CollectionDataContract(Name = "CaptureAnnotationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureAnnotationCollection : BaseCollection<CaptureAnnotation, DalsaTix.Core.Model.Capture.CaptureAnnotation>
  {
    #region Contructor
    ///<summary>
    /// Initializes a new instance of the <see cref="CaptureAnnotationCollection"/> class.
    ///</summary>
    public CaptureAnnotationCollection()
      : base()
    {
    }

    #endregion
  }
}
