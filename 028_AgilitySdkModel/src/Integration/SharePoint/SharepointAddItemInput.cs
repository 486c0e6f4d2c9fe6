using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using BaseCoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Integration.SharePoint
{
  /// <summary>
  /// This class represents all the input required for the web service operation SharepointAddItem.
  /// </summary>
  [DataContract(Name = "SharepointAddItemInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SharepointAddItemInput : IExtensibleDataObject, ICoreModelConvertible<BaseCoreModel.Integration.SharepointAddItemInput>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SharepointAddItemInput"/> class.
    /// </summary>
    public SharepointAddItemInput()
    {
      // ParentCategories is the only nested member not created here, so it stays null unless a
      // caller or the serializer supplies it.
      IntegrationSiteIdentity = new IntegrationSiteIdentity2();
      SourceEventCategory = new IntegrationEventCategory();
      SourceDocument = new SourceDocument();
      Metadata = new IntegrationDataCollection();
    }

    /// <summary>
    /// Gets or sets the integration site.
    /// </summary>
    /// <value>
    /// The site represented by a <see cref="IntegrationSiteIdentity2"/>.
    /// </value>
    [DataMember(Name = "IntegrationSiteIdentity", Order = 0, IsRequired = false)]
    public IntegrationSiteIdentity2 IntegrationSiteIdentity { get; set; }

    /// <summary>
    /// Gets or sets the SourceEventCategory.
    /// </summary>
    /// <value>
    /// The source category represented by a
    /// <see cref="IntegrationEventCategory"/>.
    /// </value>
    [DataMember(Name = "SourceEventCategory", Order = 1, IsRequired = false)]
    public IntegrationEventCategory SourceEventCategory { get; set; }

    /// <summary>
    /// Gets or sets the ParentCategories.
    /// </summary>
    /// <value>
    /// The parent categories represented by a
    /// <see cref="IntegrationEventCategoryCollection"/>.
    /// </value>
    [DataMember(Name = "ParentCategories", Order = 2, IsRequired = false)]
    public IntegrationEventCategoryCollection ParentCategories { get; set; }

    /// <summary>
    /// Gets or sets the source relative path.
    /// </summary>
    /// <value>
    /// The source relative path as a <see cref="String"/>.
    /// </value>
    [DataMember(Name = "SourceRelativePath", Order = 3, IsRequired = false)]
    public string SourceRelativePath { get; set; }

    /// <summary>
    /// Gets or sets the source document.
    /// </summary>
    /// <value>
    /// The source document represented by a <see cref="SourceDocument"/>.
    /// </value>
    [DataMember(Name = "SourceDocument", Order = 4, IsRequired = false)]
    public SourceDocument SourceDocument { get; set; }

    /// <summary>
    /// Gets or sets the IntegrationData.
    /// </summary>
    /// <value>
    /// Metadata represented by a
    /// <see cref="IntegrationDataCollection"/>.
    /// </value>
    [DataMember(Name = "Metadata", Order = 5, IsRequired = false)]
    public IntegrationDataCollection Metadata { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [check in document].
    /// </summary>
    /// <value><c>true</c> if [check in document]; otherwise, <c>false</c>.</value>
    [DataMember(Name = "CheckInDocument", Order = 6, IsRequired = false)]
    public bool CheckInDocument { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [declare as record].
    /// </summary>
    /// <value><c>true</c> if [declare as record]; otherwise, <c>false</c>.</value>
    [DataMember(Name = "DeclareAsRecord", Order = 7, IsRequired = false)]
    public bool DeclareAsRecord { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [overwrite].
    /// </summary>
    /// <value><c>true</c> if [overwrite]; otherwise, <c>false</c></value>
    [DataMember(Name = "Overwrite", Order = 8, IsRequired = false)]
    public bool Overwrite { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether uniqueIdentifier mapped.
    /// </summary>
    /// <value>
    /// <c>true</c> if uniqueIdentifier mapped to category; otherwise, <c>false</c>.
    /// </value>
    [DataMember(Name = "UniqueIdentifierMapped", Order = 9, IsRequired = false)]
    public bool UniqueIdentifierMapped { get; set; }

    /// <summary>
    /// Gets or sets the retention label Name.
    /// </summary>
    /// <value>
    /// The retention label name as <see cref="string"/>.
    /// </value>
    [DataMember(Name = "RetentionLabel", Order = 10, IsRequired = false)]
    public string RetentionLabel { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>The Core model that represents the current model.</returns>
    public BaseCoreModel.Integration.SharepointAddItemInput ConvertToCoreModel()
    {
      BaseCoreModel.Integration.SharepointAddItemInput coreModel = new BaseCoreModel.Integration.SharepointAddItemInput();
      coreModel.CheckInDocument = CheckInDocument;
      coreModel.DeclareAsRecord = DeclareAsRecord;
      coreModel.Overwrite = Overwrite;
      coreModel.UniqueIdentifierMapped = UniqueIdentifierMapped;
      
      // A null ParentCategories is omitted; an empty one still produces an empty core collection.
      if (ParentCategories != null)
      {
        coreModel.ParentCategories = new BaseCoreModel.Integration.IntegrationEventCategoryCollection();
        coreModel.ParentCategories.AddRange(ParentCategories.ConvertToCoreModel());
      }

      // Metadata is copied into a new core collection so the two models never share a list
      // instance.
      if (Metadata != null)
      {
        coreModel.Metadata = new BaseCoreModel.Integration.IntegrationDataCollection();
        coreModel.Metadata.AddRange(Metadata.ConvertToCoreModel());
      }

      if (this.IntegrationSiteIdentity != null)
      {
        coreModel.IntegrationSiteIdentity = this.IntegrationSiteIdentity.ConvertToCoreModel();
      }

      if (this.SourceEventCategory != null)
      {
        coreModel.SourceEventCategory = this.SourceEventCategory.ConvertToCoreModel();
      }

      if (this.SourceDocument != null)
      {
        coreModel.SourceDocument = this.SourceDocument.ConvertToCoreModel();
      }

      // The label and relative path are passed as raw strings; null is kept as null.
      coreModel.RetentionLabel = RetentionLabel;
      coreModel.SourceRelativePath = SourceRelativePath;

      return coreModel;
    }

    /// <summary>
    /// Converts the specified core model to the respective SDK model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    public void ConvertFromCoreModel(BaseCoreModel.Integration.SharepointAddItemInput coreModelObject)
    {
      // A null core model is rejected before any field is read.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.CheckInDocument = coreModelObject.CheckInDocument;
      this.DeclareAsRecord = coreModelObject.DeclareAsRecord;
      this.Overwrite = coreModelObject.Overwrite;
      this.UniqueIdentifierMapped = coreModelObject.UniqueIdentifierMapped;

      // Collections are replaced with new instances, so earlier SDK entries are dropped rather
      // than merged.
      if (coreModelObject.ParentCategories != null)
      {
        this.ParentCategories = new IntegrationEventCategoryCollection();
        this.ParentCategories.ConvertFromCoreModel(coreModelObject.ParentCategories);
      }

      if (coreModelObject.Metadata != null)
      {
        this.Metadata = new IntegrationDataCollection();
        this.Metadata.ConvertFromCoreModel(coreModelObject.Metadata);
      }

      this.RetentionLabel = coreModelObject.RetentionLabel;
      this.SourceRelativePath = coreModelObject.SourceRelativePath;

      // A null core member leaves the matching SDK member unchanged.
      if (coreModelObject.IntegrationSiteIdentity != null)
      {
        this.IntegrationSiteIdentity = new IntegrationSiteIdentity2();
        this.IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
      }

      if (coreModelObject.SourceEventCategory != null)
      {
        this.SourceEventCategory = new IntegrationEventCategory();
        this.SourceEventCategory.ConvertFromCoreModel(coreModelObject.SourceEventCategory);
      }

      if (coreModelObject.SourceDocument != null)
      {
        this.SourceDocument = new SourceDocument();
        this.SourceDocument.ConvertFromCoreModel(coreModelObject.SourceDocument);
      }
    }
  }
}
