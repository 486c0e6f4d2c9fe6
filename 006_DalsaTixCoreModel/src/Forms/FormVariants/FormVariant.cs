using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
  /// <summary>
  /// Represents a variant of a Form with its element states per device.
  /// </summary>
  [DataContract]
  public class FormVariant
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FormVariant"/> class.
    /// </summary>
    public FormVariant()
    {
      // Every reference member is created up front so a newly built variant never has a null
      // identity, lock holder, category or device element list.
      VariantIdentity = new VariantIdentity();
      this.FormIdentity = new FormIdentity();
      this.FormElements = new FormVariantElements();
      // The three device lists start empty rather than null, so callers can iterate or validate
      // each device without a null check.
      this.FormElements.DesktopFormElements = new FormVariantElementCollection();
      this.FormElements.TabletFormElements = new FormVariantElementCollection();
      this.FormElements.PhoneFormElements = new FormVariantElementCollection();
      // A new, empty lock identity stands for an unlocked variant; code that tests for a lock must
      // look at its contents, not at null.
      LockedBy = new ResourceIdentity();
      Category = new CategoryIdentity();
    }

    /// <summary>
    /// Gets or sets the variant identity.
    /// </summary>
    [DataMember]
    public VariantIdentity VariantIdentity { get; set; }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the identity of the form the variant belongs to.
    /// </summary>
    [DataMember]
    public FormIdentity FormIdentity { get; set; }

    /// <summary>
    /// Gets or sets the form elements per device.
    /// </summary>
    [DataMember]
    public FormVariantElements FormElements { get; set; }

    /// <summary>
    /// Gets or sets the last modified date and time.
    /// </summary>
    [DataMember]
    public DateTime LastModifiedDateTime { get; set; }

    /// <summary>
    /// Gets or sets the user that last modified the variant.
    /// </summary>
    [DataMember]
    public string LastModifiedByUser { get; set; }

    /// <summary>
    /// Gets or sets the resource that locked the variant.
    /// </summary>
    [DataMember]
    public ResourceIdentity LockedBy { get; set; }

    /// <summary>
    /// Gets or sets the category.
    /// </summary>
    [DataMember]
    public CategoryIdentity Category { get; set; }
  }
}
