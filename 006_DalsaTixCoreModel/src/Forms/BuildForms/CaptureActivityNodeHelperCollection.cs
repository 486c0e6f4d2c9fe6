using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents a collection of <see cref="CaptureActivityNodeHelper"/> objects.
  /// </summary>
  [CollectionDataContract]
  public class CaptureActivityNodeHelperCollection : BaseCollection<CaptureActivityNodeHelper>
  {
  }
}
