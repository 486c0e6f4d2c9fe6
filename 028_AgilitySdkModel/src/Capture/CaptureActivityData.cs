using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// The input for a capture activity
  /// </summary>
  [DataContract(Name = "CaptureActivityInputData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureActivityData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureActivityData>
  {
    /// <summary>
    /// Gets or sets the folder id
    /// </summary>
    /// <value>The folder id</value>
    [DataMember(Name = "folderId")]
    public string FolderId { get; set; }

    /// <summary>
    /// Gets or sets the document id
    /// </summary>
    /// <value>The document id</value>
    [DataMember(Name = "documentId")]
    public string DocumentId { get; set; }

    /// <summary>
    /// Gets or sets the folder type id
    /// </summary>
    /// <value>The folder type id</value>
    [DataMember(Name = "folderTypeId")]
    public string FolderTypeId { get; set; }

    /// <summary>
    /// Gets or sets the document type id
    /// </summary>
    /// <value>The document type id</value>
    [DataMember(Name = "documentTypeId")]
    public string DocumentTypeId { get; set; }

    /// <summary>
    /// Gets or sets the classification group id
    /// </summary>
    /// <value>The classification group id</value>
    [DataMember(Name = "classificationGroupId")]
    public string ClassificationGroupId { get; set; }

    #region IExtensibleDataObject Members
    /// <inhertidoc />
    public ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region ICoreModelConvertible Members

    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureActivityData ConvertToCoreModel()
    {
      // The contract name "CaptureActivityInputData" differs from the class name, and the member
      // names are camelCase. Clients depend on those exact strings. With no Order set,
      // DataContractSerializer writes these members alphabetically by name, not in declaration
      // order.
      return new DalsaTix.Core.Model.Capture.CaptureActivityData()
      {
        FolderId = this.FolderId,
        DocumentId = this.DocumentId,
        FolderTypeId = this.FolderTypeId,
        DocumentTypeId = this.DocumentTypeId,
        ClassificationGroupId = this.ClassificationGroupId
      };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureActivityData coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      if (coreModelObject != null)
      {
        // All five ids are overwritten, and nulls from the core object are copied as null.
        this.FolderId = coreModelObject.FolderId;
        this.DocumentId = coreModelObject.DocumentId;
        this.FolderTypeId = coreModelObject.FolderTypeId;
        this.DocumentTypeId = coreModelObject.DocumentTypeId;
        this.ClassificationGroupId = coreModelObject.ClassificationGroupId;
      }
    }

    #endregion
  }
}
