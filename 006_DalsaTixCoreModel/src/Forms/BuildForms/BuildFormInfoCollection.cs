using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
  /// Represents a collection of <see cref="BuildFormInfo"/> objects.
  /// </summary>
  [CollectionDataContract]
  public class BuildFormInfoCollection : BaseCollection<BuildFormInfo>
  {
  }
}
