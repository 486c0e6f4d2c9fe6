namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>Represents the Document Review activity settings in the Agility Servers.</summary>
    [DataContract(Name = "DocumentReviewCaptureActivitySettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentReviewCaptureActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="DocumentReviewCaptureActivitySettings"/> class.</summary>
        public DocumentReviewCaptureActivitySettings()
        {
            // A value of -1 is the starting value for DefaultDisplayPageRendition. It is passed to
            // the core model unchanged.
            this.DefaultDisplayPageRendition = -1;
            // InheritDocumentModifySettings starts as true. A serialized object that omits this
            // member may not keep this value, because the data contract serializer does not run
            // constructors.
            this.InheritDocumentModifySettings = true;
        }
        #endregion

        #region Public Properties

        /// <summary>Gets or sets the classification group.</summary>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>Gets or sets the ProcessLevel.</summary>
        [DataMember(Name = "ProcessLevel", Order = 2, IsRequired = false)]
        public bool? ProcessLevel { get; set; }

        /// <summary>Gets or sets the classification group level.</summary>
        [DataMember(Name = "ClassificationGroupLevel", Order = 3, IsRequired = false)]
        public short ClassificationGroupLevel { get; set; }

        /// <summary> Gets or sets the Default Display Page Rendition.</summary>
        [DataMember(Name = "DefaultDisplayPageRendition", Order = 4, IsRequired = false)]
        public short DefaultDisplayPageRendition { get; set; }

        /// <summary> Gets or sets the Inherit Document Modify Settings value.</summary>
        [DataMember(Name = "InheritDocumentModifySettings", Order = 5, IsRequired = false)]
        public bool InheritDocumentModifySettings { get; set; }

        /// <summary> Gets or sets the Allow Split,Merge,Delete of Imported Document value.</summary>
        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 6, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        /// <summary> Gets or sets the Allow Rotate,Reorder of Imported Images value.</summary>
        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 7, IsRequired = false)]
        public bool AllowRotateReorderImportedImages { get; set; }

        /// <summary>Gets or sets the ClassificationGroupVarId</summary>
        [DataMember(Name = "ClassificationGroupVarId", Order = 8, IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        #endregion

        #region Override methods

        /// <summary>Converts the object of class <see cref="DocumentReviewCaptureActivitySettings"/> to core model.</summary>
        /// <returns>Activity settings with core model conversion.</returns>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings coreObject = 
                new DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings();

            // The base call copies the shared settings fields before the review-specific fields
            // are set on the result.
            coreObject = (DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings)base.ConvertToCoreModel(coreObject);

            if (this.ClassificationGroup != null)
            {
                coreObject.ClassificationGroup = this.ClassificationGroup.ConvertToCoreModel();
            }

            // ClassificationGroupVarId is copied even when it is null, unlike ClassificationGroup,
            // which is converted only when it is set.
            coreObject.ClassificationGroupVarId = this.ClassificationGroupVarId;
            coreObject.ProcessLevel = this.ProcessLevel;
            // ClassificationGroupLevel is a short cast to the server enumeration; 0, the default,
            // is passed through as whatever the enumeration maps it to.
            coreObject.ClassificationGroupLevel = (DalsaTix.Core.Model.Enumerations.ClassificationGroupLevel)this.ClassificationGroupLevel;
            coreObject.DefaultDisplayPageRendition = this.DefaultDisplayPageRendition;
            coreObject.InheritDocumentModifySettings = this.InheritDocumentModifySettings;
            coreObject.AllowRotateReorderImportedImages = this.AllowRotateReorderImportedImages;
            coreObject.AllowSplitMergeDeleteImportedDocument = this.AllowSplitMergeDeleteImportedDocument;
            
             return coreObject;
        }

        /// <summary>Converts from core to publish model.</summary>
        /// <param name="coreModelObject">The core model object to convert.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A settings object of another type gives null here, and the reads below then throw
            // NullReferenceException.
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings coreActivitySettings =
                    coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings;

             base.ConvertFromCoreModel(coreActivitySettings);
             
            if (coreActivitySettings.ClassificationGroup != null)
            {
                // ClassificationGroup has no default, so a new instance is made before it is
                // filled. When the core value is null, any existing group is kept.
                this.ClassificationGroup = new ClassificationGroupIdentity();
                this.ClassificationGroup.ConvertFromCoreModel(coreActivitySettings.ClassificationGroup);
            }

            this.ClassificationGroupVarId = coreActivitySettings.ClassificationGroupVarId;
            // ProcessLevel is nullable on both sides, so "not set" survives the round trip.
            this.ProcessLevel = coreActivitySettings.ProcessLevel;
            this.ClassificationGroupLevel = (short)coreActivitySettings.ClassificationGroupLevel;
            this.DefaultDisplayPageRendition = coreActivitySettings.DefaultDisplayPageRendition;
            this.InheritDocumentModifySettings = coreActivitySettings.InheritDocumentModifySettings;
            this.AllowRotateReorderImportedImages = coreActivitySettings.AllowRotateReorderImportedImages;
            this.AllowSplitMergeDeleteImportedDocument = coreActivitySettings.AllowSplitMergeDeleteImportedDocument;
        }
        #endregion
    }
}
