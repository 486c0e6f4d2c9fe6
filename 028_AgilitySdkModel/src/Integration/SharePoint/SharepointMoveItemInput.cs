using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using BaseCoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Integration.SharePoint
{
  /// <summary>
  /// This class represents all the input required for the web service operation SharepointMoveItem.
  /// </summary>
  [DataContract(Name = "SharepointMoveItemInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SharepointMoveItemInput : IExtensibleDataObject, ICoreModelConvertible<BaseCoreModel.Integration.SharepointMoveItemInput>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SharepointMoveItemInput"/> class.
    /// </summary>
    public SharepointMoveItemInput()
    {
      // The constructor creates every nested object except SourceCategories and TargetCategories,
      // which stay null until set.
      IntegrationSiteIdentity = new IntegrationSiteIdentity2();
      Metadata = new IntegrationDataCollection();
      SourceEventCategory = new IntegrationEventCategory();
      TargetEventCategory = new IntegrationEventCategory();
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
    /// Gets or sets the IntegrationData.
    /// </summary>
    /// <value>
    /// metadata represented by a
    /// <see cref="IntegrationDataCollection"/>.
    /// </value>
    [DataMember(Name = "Metadata", Order = 1, IsRequired = false)]
    public IntegrationDataCollection Metadata { get; set; }

    /// <summary>
    /// Gets or sets the SourceEventCategory.
    /// </summary>
    /// <value>
    /// The source event category represented by a
    /// <see cref="IntegrationEventCategory"/>.
    /// </value>
    [DataMember(Name = "SourceEventCategory", Order = 2, IsRequired = false)]
    public IntegrationEventCategory SourceEventCategory { get; set; }

    /// <summary>
    /// Gets or sets the source relative path.
    /// </summary>
    /// <value>
    /// The source relative path as a <see cref="String"/>.
    /// </value>
    [DataMember(Name = "SourceRelativePath", Order = 3, IsRequired = false)]
    public string SourceRelativePath { get; set; }

    /// <summary>
    /// Gets or sets the TargetEventCategory.
    /// </summary>
    /// <value>
    /// The target event category represented by a
    /// <see cref="IntegrationEventCategory"/>.
    /// </value>
    [DataMember(Name = "TargetEventCategory", Order = 4, IsRequired = false)]
    public IntegrationEventCategory TargetEventCategory { get; set; }

    /// <summary>
    /// Gets or sets the target relative path.
    /// </summary>
    /// <value>
    /// The target relative path as a <see cref="String"/>.
    /// </value>
    [DataMember(Name = "TargetRelativePath", Order = 5, IsRequired = false)]
    public string TargetRelativePath { get; set; }

    /// <summary>
    /// Gets or sets the name of the document.
    /// </summary>
    /// <value>
    /// The document name as <see cref="String"/>.
    /// </value>
    [DataMember(Name = "DocumentName", Order = 6, IsRequired = false)]
    public string DocumentName { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier mapped to specific category of SharePoint document.
    /// </summary>
    /// <value>
    /// UniqueIdentifier of a SharePoint document represented by a <see cref="string" />
    /// that is mapped to a category that is configured to identify the UniqueIdentifier as a GUID.
    /// </value>
    [DataMember(Name = "UniqueIdentifier", Order = 7, IsRequired = false)]
    public string UniqueIdentifier { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [check in document].
    /// </summary>
    /// <value><c>true</c> if [check in document]; otherwise, <c>false</c>.</value>
    [DataMember(Name = "CheckInDocument", Order = 8, IsRequired = false)]
    public bool CheckInDocument { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [declare as record].
    /// </summary>
    /// <value><c>true</c> if [declare as record]; otherwise, <c>false</c>.</value>
    [DataMember(Name = "DeclareAsRecord", Order = 9, IsRequired = false)]
    public bool DeclareAsRecord { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [overwrite].
    /// </summary>
    /// <value><c>true</c> if [overwrite]; otherwise, <c>false</c></value>
    [DataMember(Name = "Overwrite", Order = 10, IsRequired = false)]
    public bool Overwrite { get; set; }

    /// <summary>
    /// Gets or sets the retention label Name.
    /// </summary>
    /// <value>
    /// The retention label name as <see cref="string"/>.
    /// </value>
    [DataMember(Name = "RetentionLabel", Order = 11, IsRequired = false)]
    public string RetentionLabel { get; set; }

    /// <summary>
    /// Gets or sets the SourceCategories.
    /// </summary>
    /// <value>
    /// The parent categories represented by a
    /// <see cref="IntegrationEventCategoryCollection"/>.
    /// </value>
    [DataMember(Name = "SourceCategories", Order = 12, IsRequired = false)]
    public IntegrationEventCategoryCollection SourceCategories { get; set; }

    /// <summary>
    /// Gets or sets the TargetCategories.
    /// </summary>
    /// <value>
    /// The parent categories represented by a
    /// <see cref="IntegrationEventCategoryCollection"/>.
    /// </value>
    [DataMember(Name = "TargetCategories", Order = 12, IsRequired = false)]
    public IntegrationEventCategoryCollection TargetCategories { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>The Core model which represents the current SDK model.</returns>
    public BaseCoreModel.Integration.SharepointMoveItemInput ConvertToCoreModel()
    {
      var coreModel = new BaseCoreModel.Integration.SharepointMoveItemInput();

      // SourceCategories and TargetCategories are not passed to the core model, so values set on
      // them never reach the move operation.
      if (IntegrationSiteIdentity != null)
      {
        coreModel.IntegrationSiteIdentity = IntegrationSiteIdentity.ConvertToCoreModel();
      }

      // Metadata is copied into a new core collection so the two models never share a list
      // instance.
      if (Metadata != null)
      {
        coreModel.Metadata = new BaseCoreModel.Integration.IntegrationDataCollection();
        coreModel.Metadata.AddRange(Metadata.ConvertToCoreModel());
      }

      // Source and target categories are converted independently; either may be null and the other
      // is still sent.
      if (SourceEventCategory != null)
      {
        coreModel.SourceEventCategory = SourceEventCategory.ConvertToCoreModel();
      }

      if (TargetEventCategory != null)
      {
        coreModel.TargetEventCategory = TargetEventCategory.ConvertToCoreModel();
      }

      // Strings and flags are copied directly; a false flag is indistinguishable from one the
      // caller never set.
      coreModel.DocumentName = DocumentName;
      coreModel.SourceRelativePath = SourceRelativePath;
      coreModel.TargetRelativePath = TargetRelativePath;
      coreModel.UniqueIdentifier = UniqueIdentifier;
      coreModel.CheckInDocument = CheckInDocument;
      coreModel.DeclareAsRecord = DeclareAsRecord;
      coreModel.Overwrite = Overwrite;
      coreModel.RetentionLabel = RetentionLabel;

      return coreModel;
    }

    /// <summary>
    /// Converts the specified core model to the respective SDK model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    public void ConvertFromCoreModel(BaseCoreModel.Integration.SharepointMoveItemInput coreModelObject)
    {
      // A null core model is rejected before any field is read.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // When a core member is null the SDK member keeps its current value, typically the instance
      // built by the constructor.
      if (coreModelObject.IntegrationSiteIdentity != null)
      {
        IntegrationSiteIdentity = new IntegrationSiteIdentity2();
        IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
      }

      // Metadata is replaced by a new collection rather than merged with existing entries.
      if (coreModelObject.Metadata != null)
      {
        Metadata = new IntegrationDataCollection();
        Metadata.ConvertFromCoreModel(coreModelObject.Metadata);
      }

      if (coreModelObject.SourceEventCategory != null)
      {
        SourceEventCategory = new IntegrationEventCategory();
        SourceEventCategory.ConvertFromCoreModel(coreModelObject.SourceEventCategory);
      }

      if (coreModelObject.TargetEventCategory != null)
      {
        TargetEventCategory = new IntegrationEventCategory();
        TargetEventCategory.ConvertFromCoreModel(coreModelObject.TargetEventCategory);
      }

      // SourceCategories and TargetCategories are not filled from the core model, so they keep
      // whatever the SDK object held before.
      DocumentName = coreModelObject.DocumentName;
      SourceRelativePath = coreModelObject.SourceRelativePath;
      TargetRelativePath = coreModelObject.TargetRelativePath;
      UniqueIdentifier = coreModelObject.UniqueIdentifier;
      CheckInDocument = coreModelObject.CheckInDocument;
      DeclareAsRecord = coreModelObject.DeclareAsRecord;
      Overwrite = coreModelObject.Overwrite;
      RetentionLabel = coreModelObject.RetentionLabel;
    }
  }
}
