using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Security;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using BaseCoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Integration.SharePoint
{
  /// <summary>
  /// This class represents all the input required for the web service operation SharepointUploadDocument.
  /// </summary>
  [DataContract(Name = "SharepointUploadDocumentInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SharepointUploadDocumentInput : IExtensibleDataObject, ICoreModelConvertible<BaseCoreModel.Integration.SharepointUploadDocumentInput>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SharepointUploadDocumentInput"/> class.
    /// </summary>
    public SharepointUploadDocumentInput()
    {
      // Both nested objects are created up front, so ConvertToCoreModel sends them unless a caller
      // sets them to null.
      IntegrationSiteIdentity = new IntegrationSiteIdentity2();
      SourceDocument = new SourceDocument();
    }

    /// <summary>
    /// Gets or sets the IntegrationSiteIdentity.
    /// </summary>
    /// <value>
    /// The site represented by a <see cref="IntegrationSiteIdentity2"/>.
    /// </value>
    [DataMember(Name = "IntegrationSiteIdentity", Order = 0, IsRequired = false)]
    public IntegrationSiteIdentity2 IntegrationSiteIdentity { get; set; }

    /// <summary>
    /// Gets or sets the SourceDocument.
    /// </summary>
    /// <value>
    /// The source category represented by a
    /// <see cref="SourceDocument"/>.
    /// </value>
    [DataMember(Name = "SourceDocument", Order = 1, IsRequired = false)]
    public SourceDocument SourceDocument { get; set; }

    /// <summary>
    /// Gets or sets the target document url.
    /// </summary>
    /// <value>
    /// The target document url as a <see cref="String"/>.
    /// </value>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is fine")]
    [DataMember(Name = "TargetDocumentUrl", Order = 2, IsRequired = false)]
    public string TargetDocumentUrl { get; set; }

    /// <summary>
    /// Gets or sets the DocumentContentType.
    /// </summary>
    /// <value>
    /// The document content type as <see cref="String"/>.
    /// </value>
    [DataMember(Name = "DocumentContentType", Order = 3, IsRequired = false)]
    public string DocumentContentType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether document to be declared as record.
    /// </summary>
    /// <value>
    /// <c>true</c> if document to be declared as record; otherwise, <c>false</c>.
    /// </value>
    [DataMember(Name = "DeclareAsRecord", Order = 4, IsRequired = false)]
    public bool DeclareAsRecord { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether uniqueIdentifier mapped.
    /// </summary>
    /// <value>
    /// <c>true</c> if uniqueIdentifier mapped to category; otherwise, <c>false</c>.
    /// </value>
    [DataMember(Name = "UniqueIdentifierMapped", Order = 5, IsRequired = false)]
    public bool UniqueIdentifierMapped { get; set; }

    /// <summary>
    /// Gets or sets the retention label Name.
    /// </summary>
    /// <value>
    /// The retention label name as <see cref="string"/>.
    /// </value>
    [DataMember(Name = "RetentionLabel", Order = 6, IsRequired = false)]
    public string RetentionLabel { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>The core model that represents the current SDK model.</returns>
    public BaseCoreModel.Integration.SharepointUploadDocumentInput ConvertToCoreModel()
    {
      var coreModel = new BaseCoreModel.Integration.SharepointUploadDocumentInput();
      // The flags are plain bools and are always copied; false is sent even when the caller never
      // set them.
      coreModel.DeclareAsRecord = DeclareAsRecord;
      coreModel.UniqueIdentifierMapped = UniqueIdentifierMapped;

      if (IntegrationSiteIdentity != null)
      {
        coreModel.IntegrationSiteIdentity = IntegrationSiteIdentity.ConvertToCoreModel();
      }

      // SourceDocument is converted only when present; otherwise the core model keeps its own
      // default.
      if (SourceDocument != null)
      {
        coreModel.SourceDocument = SourceDocument.ConvertToCoreModel();
      }

      // The retention label, URL and content type are passed as raw strings with no format check
      // in this class.
      coreModel.RetentionLabel = RetentionLabel;
      coreModel.TargetDocumentUrl = TargetDocumentUrl;
      coreModel.DocumentContentType = DocumentContentType;

      return coreModel;
    }

    /// <summary>
    /// Converts the specified core model to the respective SDK model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    public void ConvertFromCoreModel(BaseCoreModel.Integration.SharepointUploadDocumentInput coreModelObject)
    {
      // A null core model is rejected before any field is read.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      DeclareAsRecord = coreModelObject.DeclareAsRecord;
      UniqueIdentifierMapped = coreModelObject.UniqueIdentifierMapped;
      RetentionLabel = coreModelObject.RetentionLabel;
      TargetDocumentUrl = coreModelObject.TargetDocumentUrl;
      DocumentContentType = coreModelObject.DocumentContentType;

      // Nested objects are rebuilt only when the core model has them; otherwise the existing SDK
      // instances stay in place.
      if (coreModelObject.IntegrationSiteIdentity != null)
      {
        IntegrationSiteIdentity = new IntegrationSiteIdentity2();
        IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
      }

      if (coreModelObject.SourceDocument != null)
      {
        SourceDocument = new SourceDocument();
        SourceDocument.ConvertFromCoreModel(coreModelObject.SourceDocument);
      }
    }
  }
}
