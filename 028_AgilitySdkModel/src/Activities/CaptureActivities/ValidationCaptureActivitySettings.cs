using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// A container for Validation capture activity node settings.
    /// </summary>
    [DataContract(Name = "ValidationCaptureActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidationCaptureActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        /// <summary>
        /// New instances start with -1 as the display rendition and inherit document modify
        /// settings; these values hold only until deserialization or ConvertFromCoreModel
        /// overwrites them.
        /// </summary>
        public ValidationCaptureActivitySettings()
        {
            // -1 is the default for a newly created node; ConvertToCoreModel copies it to the
            // server model unchanged.
            this.DefaultDisplayPageRendition = -1;
            this.InheritDocumentModifySettings = true;
        }

        /// <summary>
        /// Gets or sets the classification group identity.
        /// </summary>
        /// <value>
        /// The classification group identity.
        /// </value>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether Classification of the group 
        /// applies to the whole process or only the same document.
        /// </summary>
        /// <value>
        /// True-whole process, False-current document.
        /// </value>
        [DataMember(Name = "ProcessLevel", Order = 2, IsRequired = false)]
        public bool? ProcessLevel { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether classification of the group applies to all the 
        /// documents in the process level or only the same document.
        /// </summary>
        /// <value>
        /// The classification group level.
        /// </value>
        [DataMember(Name = "ClassificationGroupLevel", Order = 3, IsRequired = false)]
        public short ClassificationGroupLevel { get; set; }

        /// <summary>
        /// The allow complete activity with invalid fields
        /// </summary>
        [DataMember(Name = "AllowCompleteActivityWithInvalidFields", Order = 4, IsRequired = false)]
        public bool AllowCompleteActivityWithInvalidFields { get; set; }

        /// <summary>
        /// Gets or sets the default display page rendition when user clicks the page.
        /// </summary>
        /// <value>
        /// The default display page rendition.
        /// </value>
        [DataMember(Name = "DefaultDisplayPageRendition", Order = 5, IsRequired = false)]
        public short DefaultDisplayPageRendition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether document's modify setting is inherited from the process's level. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if inherit document modify settings; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "InheritDocumentModifySettings", Order = 6, IsRequired = false)]
        public bool InheritDocumentModifySettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether split/merge/delete documents is enable for documents
        /// imported to process prior to current activity-- pass the documents through this activity. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if allow split merge delete imported document; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 7, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether rotate/reorder images is enable for documents 
        /// imported to process prior to current activity-- pass the documents through this activity. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if allow rotate reorder imported images; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 8, IsRequired = false)]
        public bool AllowRotateReorderImportedImages { get; set; }

        /// <summary>
        /// Gets or sets the VarId of the destination variable
        /// that receives the selected classification group
        /// when <see cref="DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity"/> is configured
        /// to "Create a new job based on document class."
        /// </summary>
        /// <value>
        /// The VarId of the destination classification group variable.
        /// </value>
        [DataMember(Name = "ClassificationGroupVarId", Order = 9, IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        #region ICoreModelConvertible<ActivitySettings> Members

        /// <summary>
        /// Builds the server-side settings by letting the base class fill the shared members first,
        /// then copying the validation-specific members over them.
        /// </summary>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings settings =
                new DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings();

            // The base call must run before the assignments below, so the validation-specific
            // members are set last and the base cannot overwrite them.
            settings = (DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings)base.ConvertToCoreModel(settings);

            // With no classification group the server field stays at its constructor value rather
            // than being set to a converted empty identity.
            if (this.ClassificationGroup != null)
            {
                settings.ClassificationGroup = this.ClassificationGroup.ConvertToCoreModel();
            }

            settings.ClassificationGroupVarId = this.ClassificationGroupVarId;
            settings.ProcessLevel = this.ProcessLevel;
            // The short is cast straight to the server enumeration, so a value outside the defined
            // members passes through without a check.
            settings.ClassificationGroupLevel = (DalsaTix.Core.Model.Enumerations.ClassificationGroupLevel)this.ClassificationGroupLevel;
            settings.InheritDocumentModifySettings = this.InheritDocumentModifySettings;
            settings.AllowRotateReorderImportedImages = this.AllowRotateReorderImportedImages;
            settings.AllowSplitMergeDeleteImportedDocument = this.AllowSplitMergeDeleteImportedDocument;
            
            settings.AllowCompleteActivityWithInvalidFields = this.AllowCompleteActivityWithInvalidFields;
            settings.DefaultDisplayPageRendition = this.DefaultDisplayPageRendition;
            return settings;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            // Only null is rejected here. A core object of a different settings type makes the
            // "as" cast below yield null, and the base call and property reads then receive or
            // dereference that null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings settings = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings;

            base.ConvertFromCoreModel(settings);

            // When the server group is null, ClassificationGroup keeps whatever it held before, so
            // a reused instance can retain an earlier group.
            if (settings.ClassificationGroup != null)
            {
                // A fresh identity is created for each conversion instead of filling the existing
                // one, so no previous group's fields carry over.
                this.ClassificationGroup = new Capture.ClassificationGroupIdentity();
                this.ClassificationGroup.ConvertFromCoreModel(settings.ClassificationGroup);
            }
            this.ProcessLevel = settings.ProcessLevel;
            // Narrowing the enumeration to short mirrors the cast in ConvertToCoreModel, so a
            // value survives the round trip as long as it fits in a short.
            this.ClassificationGroupLevel = (short)settings.ClassificationGroupLevel;
            this.ClassificationGroupVarId = settings.ClassificationGroupVarId;
            this.InheritDocumentModifySettings = settings.InheritDocumentModifySettings;
            this.AllowRotateReorderImportedImages = settings.AllowRotateReorderImportedImages;
            this.AllowSplitMergeDeleteImportedDocument = settings.AllowSplitMergeDeleteImportedDocument;
            this.AllowCompleteActivityWithInvalidFields = settings.AllowCompleteActivityWithInvalidFields;
            this.DefaultDisplayPageRendition = settings.DefaultDisplayPageRendition;
        }

        #endregion
    }
}
