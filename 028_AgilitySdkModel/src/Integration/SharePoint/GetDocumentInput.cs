using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Integration.Model.SharePoint;
using BaseCoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Integration.SharePoint
{
  /// <summary>
  /// This class represents all the input required for the web service operation GetDocument.
  /// </summary>
  [DataContract(Name = "GetDocumentInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class GetDocumentInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Integration.Model.SharePoint.GetDocumentInput>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GetDocumentInput"/> class.
    /// </summary>
    public GetDocumentInput()
    {
      // Site and List are created so callers can set their fields directly; ParentCategories
      // starts empty so the converter always emits a collection unless a caller clears it.
      Site = new IntegrationSite();
      List = new IntegrationEventCategory();
      ParentCategories = new IntegrationEventCategoryCollection();
    }

    /// <summary>
    /// Gets or sets the site.
    /// </summary>
    /// <value>
    /// <para> The site represented by a <see cref="IntegrationSite"/>. </para>
    /// </value>
    [DataMember(Name = "Site", Order = 0, IsRequired = false)]
    public IntegrationSite Site { get; set; }

    /// <summary>
    /// Gets or sets the list.
    /// </summary>
    /// <value>
    /// <para> The list represented by a <see cref="IntegrationEventCategory"/>. </para>
    /// </value>
    [DataMember(Name = "List", Order = 1, IsRequired = false)]
    public IntegrationEventCategory List { get; set; }

    /// <summary>
    /// Gets or sets the parent categories.
    /// </summary>
    /// <value>
    /// <para> The parent categories represented by a
    /// <see cref="IntegrationEventCategoryCollection"/>. </para>
    /// </value>
    [DataMember(Name = "ParentCategories", Order = 2, IsRequired = false)]
    public IntegrationEventCategoryCollection ParentCategories { get; set; }

    /// <summary>
    /// Gets or sets the relative path.
    /// </summary>
    /// <value>
    /// <para> The relative path as a <see cref="string"/>.</para>
    /// </value>
    [DataMember(Name = "RelativePath", Order = 3, IsRequired = false)]
    public string RelativePath { get; set; }

    /// <summary>
    /// Gets or sets the name of the document.
    /// </summary>
    /// <value>
    /// <para> The document name as a <see cref="string"/>. </para>
    /// </value>
    [DataMember(Name = "DocumentName", Order = 4, IsRequired = false)]
    public string DocumentName { get; set; }

    /// <summary>
    /// Gets or sets the file save path.
    /// </summary>
    /// <value>
    /// <para> The file save path as a <see cref="string"/>. </para>
    /// </value>
    [DataMember(Name = "DocumentSavePath", Order = 5, IsRequired = false)]
    public string DocumentSavePath { get; set; }

    /// <summary>
    /// Gets or sets the checkout flag.
    /// </summary>
    /// <value>
    /// <para> The check out as a <see cref="Boolean"/>. </para>
    /// </value>
    [DataMember(Name = "Checkout", Order = 6, IsRequired = false)]
    public Boolean Checkout { get; set; }

    /// <summary>
    /// Gets or sets the management identifier.
    /// </summary>
    /// <value>
    /// <para> The management identifier as a <see cref="string"/>.</para>
    /// </value>
    [DataMember(Name = "MappedGuid", Order = 7, IsRequired = false)]
    public string MappedGuid { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the document should be stored as a capture document.
    /// </summary>
    /// <value>
    /// <c>true</c> if the document should be stored as a capture document; otherwise, <c>false</c>.
    /// </value>
    [DataMember(Name = "StoreAsCaptureDocument", Order = 8, IsRequired = false)]
    public Boolean StoreAsCaptureDocument { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>
    /// The Core model which represents the current SDK model.
    /// </returns>
    public DalsaTix.Integration.Model.SharePoint.GetDocumentInput ConvertToCoreModel()
    {
      var coreModel = new DalsaTix.Integration.Model.SharePoint.GetDocumentInput();

      // Each nested object is converted only when present; a null here leaves the core model's
      // default value.
      if (Site != null)
      {
        coreModel.Site = Site.ConvertToCoreModel();
      }

      if (List != null)
      {
        coreModel.List = List.ConvertToCoreModel();
      }

      // A fresh core collection is built and filled, so the core model never shares a list
      // instance with this SDK object.
      if (ParentCategories != null)
      {
        coreModel.ParentCategories = new BaseCoreModel.Integration.IntegrationEventCategoryCollection();
        coreModel.ParentCategories.AddRange(ParentCategories.ConvertToCoreModel());
      }

      // Scalar fields are copied as is; a null path or name is passed on, not replaced.
      coreModel.RelativePath = RelativePath;
      coreModel.DocumentName = DocumentName;
      coreModel.DocumentSavePath = DocumentSavePath;
      coreModel.Checkout = Checkout;
      coreModel.MappedGuid = MappedGuid;
      coreModel.StoreAsCaptureDocument = StoreAsCaptureDocument;

      return coreModel;
    }

    /// <summary>
    /// Converts the specified core model to the respective SDK model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    public void ConvertFromCoreModel(DalsaTix.Integration.Model.SharePoint.GetDocumentInput coreModelObject)
    {
      // Unlike the Garrotix contracts, this converter rejects a null source through
      // ArgumentValidator before reading any member.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // When a core member is null the SDK member is left as it was, so the constructor defaults,
      // not null, remain after the conversion.
      if (coreModelObject.Site != null)
      {
        Site = new IntegrationSite();
        Site.ConvertFromCoreModel(coreModelObject.Site);
      }

      if (coreModelObject.List != null)
      {
        List = new IntegrationEventCategory();
        List.ConvertFromCoreModel(coreModelObject.List);
      }

      // A new SDK collection replaces the old one, so earlier entries are dropped rather than
      // merged.
      if (coreModelObject.ParentCategories != null)
      {
        ParentCategories = new IntegrationEventCategoryCollection();
        ParentCategories.ConvertFromCoreModel(coreModelObject.ParentCategories);
      }

      RelativePath = coreModelObject.RelativePath;
      DocumentName = coreModelObject.DocumentName;
      DocumentSavePath = coreModelObject.DocumentSavePath;
      MappedGuid = coreModelObject.MappedGuid;
      Checkout = coreModelObject.Checkout;
      StoreAsCaptureDocument = coreModelObject.StoreAsCaptureDocument;
    }
  }
}
