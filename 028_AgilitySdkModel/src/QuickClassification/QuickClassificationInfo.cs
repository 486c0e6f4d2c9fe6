/*
 * Defines the quick classification info contract and converts it to and from the core model. It
 * groups a base document type, the full and peer document type lists, a target document group, a
 * classification group, a training folder id and two flags. ConvertToCoreModel sets the scalar and
 * single nested values in an object initializer, then appends the converted items of both document
 * type collections to the core object's own collections. ConvertFromCoreModel checks its argument
 * for null, then fills the nested objects and collections created by the constructor in place.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using core = DalsaTix.Core.Model;
using coreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;
using coreCapture = DalsaTix.Core.Model.Capture;
using coreClassification = DalsaTix.Core.Model.QuickClassification;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using SdkCaptureSolutions = Agility.Sdk.Model.CaptureSolutions;
using SdkCapture = Agility.Sdk.Model.Capture;

#pragma warning disable 1591
namespace Agility.Sdk.Model.QuickClassification
{
    [DataContract(Name = "QuickClassificationInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickClassificationInfo : IExtensibleDataObject, ICoreModelConvertible<coreClassification.QuickClassificationInfo>
    {
        /// <summary>
        /// All nested objects and both collections are created here. ConvertFromCoreModel depends
        /// on that, because it fills them rather than replacing them.
        /// </summary>
        public QuickClassificationInfo()
        {
            this.BaseDocumentType = new SdkCaptureSolutions.DocumentType();
            this.TargetDocumentGroup = new SdkCapture.DocumentGroupIdentity();
            this.AllDocumentTypes = new SdkCaptureSolutions.DocumentTypeCollection();
            this.PeerDocumentTypes = new SdkCaptureSolutions.DocumentTypeCollection();
            this.ClassificationGroupIdentity = new SdkCapture.ClassificationGroupIdentity();
            this.TrainingDocumentsFolderId = string.Empty;
            this.IsAssociatedWithQuickCapture = false;
            this.HasBenchmarkSet = false;
        }

        /// <summary>
        /// DataMember orders here start at 1. Only their relative order affects the element
        /// sequence in the serialized form.
        /// </summary>
        [DataMember(Name = "BaseDocumentType", Order = 1, IsRequired = false)]
        public SdkCaptureSolutions.DocumentType BaseDocumentType { get; set; }

        [DataMember(Name = "AllDocumentTypes", Order = 2, IsRequired = false)]
        public SdkCaptureSolutions.DocumentTypeCollection AllDocumentTypes { get; set; }

        [DataMember(Name = "PeerDocumentTypes", Order = 3, IsRequired = false)]
        public SdkCaptureSolutions.DocumentTypeCollection PeerDocumentTypes { get; set; }

        [DataMember(Name = "TargetDocumentGroup", Order = 4, IsRequired = false)]
        public SdkCapture.DocumentGroupIdentity TargetDocumentGroup { get; set; }

        [DataMember(Name = "ClassificationGroupIdentity", Order = 5, IsRequired = false)]
        public SdkCapture.ClassificationGroupIdentity ClassificationGroupIdentity { get; set; }

        [DataMember(Name = "TrainingDocumentsFolderId", Order = 6, IsRequired = false)]
        public string TrainingDocumentsFolderId { get; set; }

        [DataMember(Name = "IsAssociatedWithQuickCapture", Order = 7, IsRequired = false)]
        public bool IsAssociatedWithQuickCapture { get; set; }

        [DataMember(Name = "HasBenchmarkSet", Order = 8, IsRequired = false)]
        public bool HasBenchmarkSet { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public coreClassification.QuickClassificationInfo ConvertToCoreModel()
        {
            // BaseDocumentType, TargetDocumentGroup and ClassificationGroupIdentity are
            // dereferenced with no null check, so they must be set when this runs.
            var coreObject = new coreClassification.QuickClassificationInfo()
            {
                BaseDocumentType = this.BaseDocumentType.ConvertToCoreModel(),
                TargetDocumentGroup = this.TargetDocumentGroup.ConvertToCoreModel(),
                ClassificationGroupIdentity = this.ClassificationGroupIdentity.ConvertToCoreModel(),
                TrainingDocumentsFolderId = this.TrainingDocumentsFolderId,
                IsAssociatedWithQuickCapture = this.IsAssociatedWithQuickCapture,
                HasBenchmarkSet = this.HasBenchmarkSet
            };

            // The collections are appended with AddRange rather than assigned, so this step relies
            // on the new core object already holding non-null AllDocumentTypes and
            // PeerDocumentTypes. An empty SDK collection adds nothing.
            var dts = this.AllDocumentTypes.ConvertToCoreModel();
            coreObject.AllDocumentTypes.AddRange(dts);

            // The same local is reused for the peer types, because the first result has already
            // been copied into the core collection.
            dts = this.PeerDocumentTypes.ConvertToCoreModel();
            coreObject.PeerDocumentTypes.AddRange(dts);

            return coreObject;
        }
        public void ConvertFromCoreModel(coreClassification.QuickClassificationInfo coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.BaseDocumentType.ConvertFromCoreModel(coreModelObject.BaseDocumentType);
            // Both collections are refilled through their own ConvertFromCoreModel. Whether
            // existing items are kept or replaced is decided by that method, not here.
            this.AllDocumentTypes.ConvertFromCoreModel(coreModelObject.AllDocumentTypes);
            this.PeerDocumentTypes.ConvertFromCoreModel(coreModelObject.PeerDocumentTypes);
            this.TargetDocumentGroup.ConvertFromCoreModel(coreModelObject.TargetDocumentGroup);
            this.ClassificationGroupIdentity.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentity);
            this.TrainingDocumentsFolderId = coreModelObject.TrainingDocumentsFolderId;
            this.IsAssociatedWithQuickCapture = coreModelObject.IsAssociatedWithQuickCapture;
            this.HasBenchmarkSet = coreModelObject.HasBenchmarkSet;
        }
    }
}
