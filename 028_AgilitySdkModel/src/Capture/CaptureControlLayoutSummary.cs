using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a capture control layout as part of a containing configuration. A capture control layout comes
  /// in several variations. This class is used to represent part of the full configuration,
  /// suitable for management interfaces.
  /// </summary>
  [DataContract(Name = "CaptureControlLayoutSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureControlLayoutSummary : ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureControlLayoutSummary>
  {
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
    /// Gets or sets a value indicating whether this instance is default.
    /// </summary>
    /// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
    [DataMember(Name = "IsDefault", Order = 2, IsRequired = false)]
    public bool IsDefault { get; set; }
    #endregion

    #region ICoreModelConvertible Members
    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureControlLayoutSummary ConvertToCoreModel()
    {
      // Unlike the full layout, only identity, control type and the default flag travel. Layout
      // type, panels and modification data are not part of a summary.
      DalsaTix.Core.Model.Capture.CaptureControlLayoutSummary layout = new DalsaTix.Core.Model.Capture.CaptureControlLayoutSummary();
      if (this.Identity != null) layout.Identity = this.Identity.ConvertToCoreModel();
      // The short is cast to FormControlType without validation, so undefined numbers pass
      // through.
      layout.CaptureControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)this.CaptureControlType;
      layout.IsDefault = this.IsDefault;

      return layout;
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureControlLayoutSummary coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // A null identity on the core side leaves any identity already held here in place.
      if (coreModelObject.Identity != null)
      {
        this.Identity = new CaptureControlLayoutIdentity();
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
      }

      this.IsDefault = coreModelObject.IsDefault;
      this.CaptureControlType = (short)coreModelObject.CaptureControlType;
    }
    #endregion
  }
}
