using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents information about an error that occurred during capture
  /// </summary>
  [DataContract(Name = "CaptureError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureError>
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the<see cref="CaptureError"/> class.
    /// </summary>
    public CaptureError()
    {
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the document id the error is associated with
    /// </summary>
    /// <value>The document id the error is associated with</value>
    [DataMember(Name="Id", Order = 0, IsRequired = false)]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the error name 
    /// </summary>
    /// <value>The name</value>
    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the capture item type
    /// </summary>
    /// <value>The capture item type</value>
    [DataMember(Name = "CaptureItemType", Order = 2, IsRequired = false)]
    public short CaptureItemType { get; set; }

    /// <summary>
    /// Gets or sets the error message
    /// </summary>
    /// <value>The error message</value>
    [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Gets or sets the error number
    /// </summary>
    /// <value>The error number</value>
    [DataMember(Name = "ErrorNumber", Order = 4, IsRequired = false)]
    public int ErrorNumber { get; set; }

    #endregion

    #region IExtensibleDataObject Members
    /// <inhertidoc />
    public ExtensionDataObject ExtensionData { get; set; }
    
    #endregion

    #region ICoreModelConvertible Members

    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureError ConvertToCoreModel()
    {
      // Id holds the id of the document the error belongs to. CaptureItemType is cast without
      // validation, so undefined numbers pass through. Every member is optional on the wire, so a
      // message without ErrorNumber yields 0.
      return new DalsaTix.Core.Model.Capture.CaptureError()
      {
        Id = this.Id,
        Name = this.Name,
        CaptureItemType = (DalsaTix.Core.Model.Enumerations.CaptureItemType)this.CaptureItemType,
        ErrorMessage = this.ErrorMessage,
        ErrorNumber = this.ErrorNumber
      };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureError coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      this.Id = coreModelObject.Id;
      this.Name = coreModelObject.Name;
      // The enum is narrowed to short for the wire, so its values must stay within short range.
      this.CaptureItemType = (short)coreModelObject.CaptureItemType;
      this.ErrorMessage = coreModelObject.ErrorMessage;
      this.ErrorNumber = coreModelObject.ErrorNumber;
    }

    #endregion
  }
}
