using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
  /// <summary>
  /// Represents a collection of <see cref="FormVariantElement"/> objects.
  /// </summary>
  [CollectionDataContract]
  public class FormVariantElementCollection : BaseCollection<FormVariantElement>
  {
    /// <summary>
    /// Validates Form Elements State in all formVariantsCollections.
    /// </summary>
    public void ValidateFormElementState()
    {
      // Validation stops at the first element with a bad state, and that exception names the
      // element; an empty collection passes.
      foreach (var item in this)
      {
        item.ValidateFormElementState();
      }
    }
  }
}
