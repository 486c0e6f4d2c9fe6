using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a resource for capture. This is used to contain data, such as an image, that
  /// is downloaded by another client as part of a response to a request.
  /// </summary>
  [DataContract(Name = "BinaryData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class BinaryData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BinaryData>
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryData" /> class.
    /// </summary>
    public BinaryData()
    {
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the binary data.
    /// </summary>
    /// <value>The binary data.</value>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required")]
    [DataMember(Name = "Data", Order = 1, IsRequired = false)]
    public byte[] Data { get; set; }

    /// <summary> Gets or sets the type of the MIME. </summary>
    /// <value> The type of the MIME. </value>
    [DataMember(Name = "MimeType", Order = 2, IsRequired = false)]
    public string MimeType { get; set; }
    #endregion

    #region IExtensibleDataObject Members

    /// <inhertidoc />
    public ExtensionDataObject ExtensionData { get; set; }


    #endregion

    #region ICoreModelConvertible Members

    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.BinaryData ConvertToCoreModel()
    {
      // The array reference is handed over as is, so the core object and this one share the same
      // bytes. A change made through either is visible in both. MimeType is not checked against
      // the content.
      return new DalsaTix.Core.Model.Capture.BinaryData() { Data = Data, MimeType = MimeType };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BinaryData coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // The same sharing applies in this direction. A null Data or MimeType is copied as null.
      Data = coreModelObject.Data;
      MimeType = coreModelObject.MimeType;
    }

    #endregion
  }
}
