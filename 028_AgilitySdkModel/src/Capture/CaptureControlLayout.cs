using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a capture control layout. A capture control layout comes in several variations.
  /// This class is used to represent the full configuration. Use <see cref="CaptureControlLayoutSummary" /> if
  /// part of the configuration, suitable for management interfaces.
  /// </summary>
  [DataContract(Name = "CaptureControlLayout", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureControlLayout : ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureControlLayout>
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureControlLayout" /> class.
    /// </summary>
    public CaptureControlLayout()
    {
      // Layout starts as an empty collection so panels can be added at once. ConvertFromCoreModel
      // replaces it only when the core object carries a layout.
      Layout = new LayoutPanelCollection(); // we know items will be added to this collection.
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// Gets or sets the identity.
    /// </summary>
    /// <value>The identity.</value>
    [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
    public CaptureControlLayoutIdentity Identity { get; set; }
    /// <summary>
    /// Gets or sets the type of the capture control.
    /// </summary>
    /// <value>The type of the capture control.</value>
    [DataMember(Name = "CaptureControlType", Order = 1, IsRequired = false)]
    public short CaptureControlType { get; set; }

    /// <summary>
    /// Gets or sets the type of the layout.
    /// </summary>
    /// <value>The type of the layout.</value>
    [DataMember(Name = "LayoutType", Order = 2, IsRequired = false)]
    public short LayoutType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is default.
    /// </summary>
    /// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
    [DataMember(Name = "IsDefault", Order = 3, IsRequired = false)]
    public bool IsDefault { get; set; }

    /// <summary>
    /// Gets or sets the layout info
    /// </summary>
    /// <value>The layout info</value>
    [DataMember(Name = "Layout", Order = 4, IsRequired = false)]
    public LayoutPanelCollection Layout { get; set; }

    /// <summary>
    /// Gets or sets the last modified resource.
    /// </summary>
    /// <value>The last modified resource.</value>
    [DataMember(Name = "LastModifiedResource", Order = 5, IsRequired = false)]
    public ResourceIdentity LastModifiedResource { get; set; }

    /// <summary>
    /// Gets or sets the last modified date.
    /// </summary>
    /// <value>The last modified date.</value>
    [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
    public DateTime LastModifiedDate { get; set; }
    #endregion

    #region ICoreModelConvertible Members
    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureControlLayout ConvertToCoreModel()
    {
      // Identity, Layout and LastModifiedResource are converted only when set. Otherwise the new
      // core object keeps whatever its own construction gives those members.
      DalsaTix.Core.Model.Capture.CaptureControlLayout layout = new DalsaTix.Core.Model.Capture.CaptureControlLayout();
      if (this.Identity != null) layout.Identity = this.Identity.ConvertToCoreModel();
      // Both shorts are cast to their enums without validation, so a number with no defined member
      // passes through unchanged.
      layout.CaptureControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)this.CaptureControlType;
      layout.LayoutType = (DalsaTix.Core.Model.Enumerations.CaptureControlLayoutType)this.LayoutType;
      layout.IsDefault = this.IsDefault;
      // Panels are written into the core object's own Layout collection rather than assigned as a
      // new collection.
      if (this.Layout != null) this.Layout.ConvertCollectionToCoreModel(layout.Layout);
      if (this.LastModifiedResource != null) layout.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
      layout.LastModifiedDate = this.LastModifiedDate;

      return layout;
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureControlLayout coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // A null reference on the core side leaves the matching property here unchanged. Converting
      // into a reused instance can therefore keep an earlier Identity, Layout or
      // LastModifiedResource.
      if (coreModelObject.Identity != null)
      {
        this.Identity = new CaptureControlLayoutIdentity();
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
      }

      this.CaptureControlType = (short)coreModelObject.CaptureControlType;
      this.LayoutType = (short)coreModelObject.LayoutType;
      this.IsDefault = coreModelObject.IsDefault;

      if (coreModelObject.Layout != null)
      {
        // A fresh collection replaces the current one, so panels already held are discarded, not
        // merged.
        this.Layout = new LayoutPanelCollection();
        this.Layout.ConvertFromCoreModel(coreModelObject.Layout);
      }

      if (coreModelObject.LastModifiedResource != null)
      {
        this.LastModifiedResource = new ResourceIdentity();
        this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
      }

      // LastModifiedDate is a non-nullable DateTime and is always copied, even when it holds
      // DateTime.MinValue.
      this.LastModifiedDate = coreModelObject.LastModifiedDate;
    }
    #endregion
  }
}
