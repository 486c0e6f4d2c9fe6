using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
  /// <summary>
	/// Represents a collection of <see cref="FormVariant"/> objects.
  /// </summary>
  [CollectionDataContract]
  public class FormVariantCollection : BaseCollection<FormVariant>
  {
  }
}
