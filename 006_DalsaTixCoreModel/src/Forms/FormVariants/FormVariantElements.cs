using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
  /// <summary>
	/// Represents available Form Elements as a collection of <see cref="FormVariantElement"/> objects.
  /// </summary>
  [DataContract]
  public class FormVariantElements
  {
    /// <summary>
		/// Represents available Form Elements as a collection of <see cref="FormVariantElement"/> objects.
    /// </summary>
    [DataMember]
    public FormVariantElementCollection DesktopFormElements { get; set; }

    /// <summary>
		/// Represents available Form Elements as a collection of <see cref="FormVariantElement"/> objects.
    /// </summary>
    [DataMember]
    public FormVariantElementCollection TabletFormElements { get; set; }

    /// <summary>
		/// Represents available Form Elements as a collection of <see cref="FormVariantElement"/> objects.
    /// </summary>
    [DataMember]
    public FormVariantElementCollection PhoneFormElements { get; set; }
  }
}
