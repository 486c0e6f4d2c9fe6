/*
 * Holds the setup data for a capture session, such as document and folder types, scanning and
 * separation profiles, job details and many flags, as a data contract whose 39 members are all
 * optional. It converts that data to and from the core-model CaptureInitializationData.
 * ConvertToCoreModel builds a new core object, and ConvertFromCoreModel fills the current
 * instance; both handle the members in their DataMember Order. Plain values and strings are copied
 * directly, nested objects go through their own conversion methods, and collections are created
 * empty on the target side and then filled from the source. A null nested member or collection is
 * skipped in both directions.
 */
namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.CaptureInitializationData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureInitializationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureInitializationData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureInitializationData>
    {
        /// <summary>
        /// Gets or sets the session init result.
        /// </summary>
        [DataMember(Name = "SessionInitResult", Order = 1, IsRequired = false)]
        public object SessionInitResult { get; set; }

        /// <summary>
        /// Gets or sets the used document types.
        /// </summary>
        [DataMember(Name = "UsedDocumentTypes", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeCollection UsedDocumentTypes { get; set; }

        /// <summary>
        /// Gets or sets the document types.
        /// </summary>
        [DataMember(Name = "DocumentTypes", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeCollection DocumentTypes { get; set; }

        /// <summary>
        /// Gets or sets the document type.
        /// </summary>
        [DataMember(Name = "DocumentType", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentType DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the folder types.
        /// </summary>
        [DataMember(Name = "FolderTypes", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeCollection FolderTypes { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profiles.
        /// </summary>
        [DataMember(Name = "ScanVrsProfiles", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the separation profiles.
        /// </summary>
        [DataMember(Name = "SeparationProfiles", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileCollection SeparationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the barcode patchcode profile.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfile", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile BarcodePatchcodeProfile { get; set; }

        /// <summary>
        /// Gets or sets the capture permissions.
        /// </summary>
        [DataMember(Name = "CapturePermissions", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CapturePermissions CapturePermissions { get; set; }

        /// <summary>
        /// Gets or sets the batch id.
        /// </summary>
        [DataMember(Name = "BatchId", Order = 10, IsRequired = false)]
        public string BatchId { get; set; }

        /// <summary>
        /// Gets or sets the single document flag.
        /// </summary>
        [DataMember(Name = "SingleDocumentFlag", Order = 11, IsRequired = false)]
        public bool SingleDocumentFlag { get; set; }

        /// <summary>
        /// Gets or sets the job activity.
        /// </summary>
        [DataMember(Name = "JobActivity", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Activities.JobActivity JobActivity { get; set; }

        /// <summary>
        /// Gets or sets the job identity.
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the allow activity with invalid fields.
        /// </summary>
        [DataMember(Name = "AllowActivityWithInvalidFields", Order = 14, IsRequired = false)]
        public bool AllowActivityWithInvalidFields { get; set; }

        /// <summary>
        /// Gets or sets the hot key mappings.
        /// </summary>
        [DataMember(Name = "HotKeyMappings", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection HotKeyMappings { get; set; }

        /// <summary>
        /// Gets or sets the page renditions.
        /// </summary>
        [DataMember(Name = "PageRenditions", Order = 16, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PageRenditionCollection PageRenditions { get; set; }

        /// <summary>
        /// Gets or sets the default page rendition.
        /// </summary>
        [DataMember(Name = "DefaultPageRendition", Order = 17, IsRequired = false)]
        public short DefaultPageRendition { get; set; }

        /// <summary>
        /// Gets or sets the save scanned image as page rendition.
        /// </summary>
        [DataMember(Name = "SaveScannedImageAsPageRendition", Order = 18, IsRequired = false)]
        public bool SaveScannedImageAsPageRendition { get; set; }

        /// <summary>
        /// Gets or sets the scanned image page rendition.
        /// </summary>
        [DataMember(Name = "ScannedImagePageRendition", Order = 19, IsRequired = false)]
        public short ScannedImagePageRendition { get; set; }

        /// <summary>
        /// Gets or sets the end of activity behaviors.
        /// </summary>
        [DataMember(Name = "EndOfActivityBehaviors", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.Server.EndOfActivityBehavior EndOfActivityBehaviors { get; set; }

        /// <summary>
        /// Gets or sets the auto navigate to rejected items.
        /// </summary>
        [DataMember(Name = "AutoNavigateToRejectedItems", Order = 21, IsRequired = false)]
        public bool AutoNavigateToRejectedItems { get; set; }

        /// <summary>
        /// Gets or sets the allow completion only when no rejected items.
        /// </summary>
        [DataMember(Name = "AllowCompletionOnlyWhenNoRejectedItems", Order = 22, IsRequired = false)]
        public bool AllowCompletionOnlyWhenNoRejectedItems { get; set; }

        /// <summary>
        /// Gets or sets the allow preserve ocr data on rotate.
        /// </summary>
        [DataMember(Name = "AllowPreserveOcrDataOnRotate", Order = 23, IsRequired = false)]
        public bool AllowPreserveOcrDataOnRotate { get; set; }

        /// <summary>
        /// Gets or sets the use single thumbnail panel.
        /// </summary>
        [DataMember(Name = "UseSingleThumbnailPanel", Order = 24, IsRequired = false)]
        public bool UseSingleThumbnailPanel { get; set; }

        /// <summary>
        /// Gets or sets the maximum binary chunk size kb.
        /// </summary>
        [DataMember(Name = "MaximumBinaryChunkSizeKb", Order = 25, IsRequired = false)]
        public int MaximumBinaryChunkSizeKb { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of upload requests.
        /// </summary>
        [DataMember(Name = "MaximumNumberOfUploadRequests", Order = 26, IsRequired = false)]
        public int MaximumNumberOfUploadRequests { get; set; }

        /// <summary>
        /// Gets or sets the allow imported document modification.
        /// </summary>
        [DataMember(Name = "AllowImportedDocumentModification", Order = 27, IsRequired = false)]
        public bool AllowImportedDocumentModification { get; set; }

        /// <summary>
        /// Gets or sets the allow imported document page reorder.
        /// </summary>
        [DataMember(Name = "AllowImportedDocumentPageReorder", Order = 28, IsRequired = false)]
        public bool AllowImportedDocumentPageReorder { get; set; }

        /// <summary>
        /// Gets or sets the use galtarix vrs elite profile.
        /// </summary>
        [DataMember(Name = "UseGaltarixVrsEliteProfile", Order = 29, IsRequired = false)]
        public bool UseGaltarixVrsEliteProfile { get; set; }

        /// <summary>
        /// Gets or sets the confirm or validate with tab key.
        /// </summary>
        [DataMember(Name = "ConfirmOrValidateWithTabKey", Order = 30, IsRequired = false)]
        public bool ConfirmOrValidateWithTabKey { get; set; }

        /// <summary>
        /// Gets or sets the auto validate after ocr lassoing.
        /// </summary>
        [DataMember(Name = "AutoValidateAfterOcrLassoing", Order = 31, IsRequired = false)]
        public bool AutoValidateAfterOcrLassoing { get; set; }

        /// <summary>
        /// Gets or sets the highlight entire capture field.
        /// </summary>
        [DataMember(Name = "HighlightEntireCaptureField", Order = 32, IsRequired = false)]
        public bool HighlightEntireCaptureField { get; set; }

        /// <summary>
        /// Gets or sets the scroll image viewer with mouse wheel.
        /// </summary>
        [DataMember(Name = "ScrollImageViewerWithMouseWheel", Order = 33, IsRequired = false)]
        public bool ScrollImageViewerWithMouseWheel { get; set; }

        /// <summary>
        /// Gets or sets the web capture download url.
        /// </summary>
        [DataMember(Name = "WebCaptureDownloadUrl", Order = 34, IsRequired = false)]
        public string WebCaptureDownloadUrl { get; set; }

        /// <summary>
        /// Gets or sets the web capture compatibility mode.
        /// </summary>
        [DataMember(Name = "WebCaptureCompatibilityMode", Order = 35, IsRequired = false)]
        public bool WebCaptureCompatibilityMode { get; set; }

        /// <summary>
        /// Gets or sets the web capture skip compatibility mode alert.
        /// </summary>
        [DataMember(Name = "WebCaptureSkipCompatibilityModeAlert", Order = 36, IsRequired = false)]
        public bool WebCaptureSkipCompatibilityModeAlert { get; set; }

        /// <summary>
        /// Gets or sets the capture thumbnail settings.
        /// </summary>
        [DataMember(Name = "CaptureThumbnailSettings", Order = 37, IsRequired = false)]
        public Agility.Sdk.Model.Server.CaptureThumbnailSettings CaptureThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the scroll across pages and documents.
        /// </summary>
        [DataMember(Name = "ScrollAcrossPagesAndDocuments", Order = 38, IsRequired = false)]
        public bool ScrollAcrossPagesAndDocuments { get; set; }

        /// <summary>
        /// Gets or sets the enable abandoned sessions.
        /// </summary>
        [DataMember(Name = "EnableAbandonedSessions", Order = 39, IsRequired = false)]
        public bool EnableAbandonedSessions { get; set; }

        /// <summary>
        /// Required by IExtensibleDataObject. During deserialization the DataContractSerializer
        /// stores elements it does not recognize here and writes them back out on serialization, so
        /// data from a newer contract survives a read-and-write round trip. Neither conversion
        /// method copies it, so extension data never reaches the core object or comes back from it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureInitializationData ConvertToCoreModel()
        {
            // The result is always a new core object, and nothing on this instance is changed, so
            // repeated calls each yield a separate top-level object. Members skipped below because
            // they are null keep whatever value the core type's constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.Capture.CaptureInitializationData();
            // This member is typed as object, so no conversion applies. The same reference is
            // assigned, and the SDK and core objects share one instance, so a change to a mutable
            // value shows through both.
            coreModelObject.SessionInitResult = this.SessionInitResult;
            // Collections use two steps. An empty core collection is created and assigned first,
            // then the SDK collection fills it; the target must exist before the call because it
            // is passed in as the destination. A null SDK collection leaves the core property
            // unset, while an empty one still produces a new empty core collection, so null and
            // empty stay distinct after conversion.
            if (this.UsedDocumentTypes != null)
            {
                coreModelObject.UsedDocumentTypes = new DalsaTix.Core.Model.Capture.DocumentTypeCollection();
                this.UsedDocumentTypes.ConvertCollectionToCoreModel(coreModelObject.UsedDocumentTypes);
            }
            // This member has the same collection type as UsedDocumentTypes but gets its own new
            // core collection, so the two core properties never point at the same collection
            // instance.
            if (this.DocumentTypes != null)
            {
                coreModelObject.DocumentTypes = new DalsaTix.Core.Model.Capture.DocumentTypeCollection();
                this.DocumentTypes.ConvertCollectionToCoreModel(coreModelObject.DocumentTypes);
            }
            // A single nested object rather than a collection. Its own ConvertToCoreModel returns
            // the core object, which is assigned directly with no pre-created target.
            if (this.DocumentType != null)
            {
                coreModelObject.DocumentType = this.DocumentType.ConvertToCoreModel();
            }
            if (this.FolderTypes != null)
            {
                coreModelObject.FolderTypes = new DalsaTix.Core.Model.Capture.FolderTypeCollection();
                this.FolderTypes.ConvertCollectionToCoreModel(coreModelObject.FolderTypes);
            }
            // The profile collections follow the same create-then-fill pattern, each with its
            // matching core collection type. The created type must match the core property's type,
            // so changing either side's collection type means changing this line too.
            if (this.ScanVrsProfiles != null)
            {
                coreModelObject.ScanVrsProfiles = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileCollection();
                this.ScanVrsProfiles.ConvertCollectionToCoreModel(coreModelObject.ScanVrsProfiles);
            }
            if (this.SeparationProfiles != null)
            {
                coreModelObject.SeparationProfiles = new DalsaTix.Core.Model.Capture.Separation.SeparationProfileCollection();
                this.SeparationProfiles.ConvertCollectionToCoreModel(coreModelObject.SeparationProfiles);
            }
            // Each nested-object guard exists because calling ConvertToCoreModel on a null member
            // would throw a NullReferenceException. The guard turns a missing member into an unset
            // core property instead.
            if (this.BarcodePatchcodeProfile != null)
            {
                coreModelObject.BarcodePatchcodeProfile = this.BarcodePatchcodeProfile.ConvertToCoreModel();
            }
            if (this.CapturePermissions != null)
            {
                coreModelObject.CapturePermissions = this.CapturePermissions.ConvertToCoreModel();
            }
            // Strings are immutable, so copying the reference is enough; null and empty strings
            // pass through as they are.
            coreModelObject.BatchId = this.BatchId;
            coreModelObject.SingleDocumentFlag = this.SingleDocumentFlag;
            // JobActivity and JobIdentity are converted independently. Nothing here checks that
            // they agree with each other, so either can be present without the other.
            if (this.JobActivity != null)
            {
                coreModelObject.JobActivity = this.JobActivity.ConvertToCoreModel();
            }
            if (this.JobIdentity != null)
            {
                coreModelObject.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            }
            coreModelObject.AllowActivityWithInvalidFields = this.AllowActivityWithInvalidFields;
            // Same create-then-fill pattern as above; a null mapping collection leaves the core
            // property at its constructor default.
            if (this.HotKeyMappings != null)
            {
                coreModelObject.HotKeyMappings = new DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection();
                this.HotKeyMappings.ConvertCollectionToCoreModel(coreModelObject.HotKeyMappings);
            }
            if (this.PageRenditions != null)
            {
                coreModelObject.PageRenditions = new DalsaTix.Core.Model.Capture.PageRenditionCollection();
                this.PageRenditions.ConvertCollectionToCoreModel(coreModelObject.PageRenditions);
            }
            // The page-rendition numbers are copied as raw short values with no cast or range
            // check, so a value such as -1 reaches the core object unchanged. Nothing here checks
            // whether the value matches an entry in PageRenditions.
            coreModelObject.DefaultPageRendition = this.DefaultPageRendition;
            coreModelObject.SaveScannedImageAsPageRendition = this.SaveScannedImageAsPageRendition;
            coreModelObject.ScannedImagePageRendition = this.ScannedImagePageRendition;
            // Despite the plural name, this is a single EndOfActivityBehavior object. It is
            // converted through its own ConvertToCoreModel rather than the collection pattern.
            if (this.EndOfActivityBehaviors != null)
            {
                coreModelObject.EndOfActivityBehaviors = this.EndOfActivityBehaviors.ConvertToCoreModel();
            }
            coreModelObject.AutoNavigateToRejectedItems = this.AutoNavigateToRejectedItems;
            coreModelObject.AllowCompletionOnlyWhenNoRejectedItems = this.AllowCompletionOnlyWhenNoRejectedItems;
            coreModelObject.AllowPreserveOcrDataOnRotate = this.AllowPreserveOcrDataOnRotate;
            coreModelObject.UseSingleThumbnailPanel = this.UseSingleThumbnailPanel;
            // Sizes and counts are copied as given, with no unit conversion or bounds check: 512
            // stays 512 in the core object, and 0 or a negative value passes through unchanged.
            coreModelObject.MaximumBinaryChunkSizeKb = this.MaximumBinaryChunkSizeKb;
            coreModelObject.MaximumNumberOfUploadRequests = this.MaximumNumberOfUploadRequests;
            coreModelObject.AllowImportedDocumentModification = this.AllowImportedDocumentModification;
            coreModelObject.AllowImportedDocumentPageReorder = this.AllowImportedDocumentPageReorder;
            coreModelObject.UseGaltarixVrsEliteProfile = this.UseGaltarixVrsEliteProfile;
            coreModelObject.ConfirmOrValidateWithTabKey = this.ConfirmOrValidateWithTabKey;
            coreModelObject.AutoValidateAfterOcrLassoing = this.AutoValidateAfterOcrLassoing;
            coreModelObject.HighlightEntireCaptureField = this.HighlightEntireCaptureField;
            coreModelObject.ScrollImageViewerWithMouseWheel = this.ScrollImageViewerWithMouseWheel;
            // The download URL is passed through as a plain string with no parsing or validation.
            coreModelObject.WebCaptureDownloadUrl = this.WebCaptureDownloadUrl;
            coreModelObject.WebCaptureCompatibilityMode = this.WebCaptureCompatibilityMode;
            coreModelObject.WebCaptureSkipCompatibilityModeAlert = this.WebCaptureSkipCompatibilityModeAlert;
            // The thumbnail settings are a nested object, so they need the null guard. The two
            // flags after it are value types and are always copied.
            if (this.CaptureThumbnailSettings != null)
            {
                coreModelObject.CaptureThumbnailSettings = this.CaptureThumbnailSettings.ConvertToCoreModel();
            }
            coreModelObject.ScrollAcrossPagesAndDocuments = this.ScrollAcrossPagesAndDocuments;
            coreModelObject.EnableAbandonedSessions = this.EnableAbandonedSessions;
            // By now every value-type member has been copied, and each non-null reference member
            // has been converted or shared. ExtensionData is not part of the result.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureInitializationData coreModelObject)
        {
            // The argument check runs before any assignment, so if it throws, this instance is
            // left as it was rather than half filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Shares the core object's reference, mirroring the matching step in
            // ConvertToCoreModel.
            this.SessionInitResult = coreModelObject.SessionInitResult;
            // On this side the new SDK collection is created first and then filled from the core
            // collection through its ConvertFromCoreModel. When the core collection is null the
            // property is not touched, so a reused instance keeps its earlier value instead of
            // becoming null. Only a fresh instance is sure to hold null there, since
            // auto-properties start at null.
            if (coreModelObject.UsedDocumentTypes != null)
            {
                this.UsedDocumentTypes = new Agility.Sdk.Model.Capture.DocumentTypeCollection();
                this.UsedDocumentTypes.ConvertFromCoreModel(coreModelObject.UsedDocumentTypes);
            }
            if (coreModelObject.DocumentTypes != null)
            {
                this.DocumentTypes = new Agility.Sdk.Model.Capture.DocumentTypeCollection();
                this.DocumentTypes.ConvertFromCoreModel(coreModelObject.DocumentTypes);
            }
            if (coreModelObject.DocumentType != null)
            {
                // A new SDK DocumentType is created and then filled in place, because
                // ConvertFromCoreModel fills its receiver and returns nothing.
                this.DocumentType = new Agility.Sdk.Model.Capture.DocumentType();
                this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            }
            if (coreModelObject.FolderTypes != null)
            {
                this.FolderTypes = new Agility.Sdk.Model.Capture.FolderTypeCollection();
                this.FolderTypes.ConvertFromCoreModel(coreModelObject.FolderTypes);
            }
            if (coreModelObject.ScanVrsProfiles != null)
            {
                this.ScanVrsProfiles = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection();
                this.ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            }
            if (coreModelObject.SeparationProfiles != null)
            {
                this.SeparationProfiles = new Agility.Sdk.Model.Capture.Separation.SeparationProfileCollection();
                this.SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            }
            if (coreModelObject.BarcodePatchcodeProfile != null)
            {
                this.BarcodePatchcodeProfile = new Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile();
                this.BarcodePatchcodeProfile.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfile);
            }
            if (coreModelObject.CapturePermissions != null)
            {
                this.CapturePermissions = new Agility.Sdk.Model.Capture.CapturePermissions();
                this.CapturePermissions.ConvertFromCoreModel(coreModelObject.CapturePermissions);
            }
            // Unlike nested members, string and value-type members are always overwritten, so
            // after a call they match the core object even on a reused instance.
            this.BatchId = coreModelObject.BatchId;
            this.SingleDocumentFlag = coreModelObject.SingleDocumentFlag;
            if (coreModelObject.JobActivity != null)
            {
                this.JobActivity = new Agility.Sdk.Model.Activities.JobActivity();
                this.JobActivity.ConvertFromCoreModel(coreModelObject.JobActivity);
            }
            if (coreModelObject.JobIdentity != null)
            {
                this.JobIdentity = new Agility.Sdk.Model.Jobs.JobIdentity();
                this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }
            this.AllowActivityWithInvalidFields = coreModelObject.AllowActivityWithInvalidFields;
            if (coreModelObject.HotKeyMappings != null)
            {
                this.HotKeyMappings = new Agility.Sdk.Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection();
                this.HotKeyMappings.ConvertFromCoreModel(coreModelObject.HotKeyMappings);
            }
            if (coreModelObject.PageRenditions != null)
            {
                this.PageRenditions = new Agility.Sdk.Model.Capture.PageRenditionCollection();
                this.PageRenditions.ConvertFromCoreModel(coreModelObject.PageRenditions);
            }
            // Copied straight back as short values, matching the direct copy in
            // ConvertToCoreModel, so a round trip returns the same numbers.
            this.DefaultPageRendition = coreModelObject.DefaultPageRendition;
            this.SaveScannedImageAsPageRendition = coreModelObject.SaveScannedImageAsPageRendition;
            this.ScannedImagePageRendition = coreModelObject.ScannedImagePageRendition;
            if (coreModelObject.EndOfActivityBehaviors != null)
            {
                // Created as a single object, mirroring the non-collection conversion used in the
                // other direction.
                this.EndOfActivityBehaviors = new Agility.Sdk.Model.Server.EndOfActivityBehavior();
                this.EndOfActivityBehaviors.ConvertFromCoreModel(coreModelObject.EndOfActivityBehaviors);
            }
            this.AutoNavigateToRejectedItems = coreModelObject.AutoNavigateToRejectedItems;
            this.AllowCompletionOnlyWhenNoRejectedItems = coreModelObject.AllowCompletionOnlyWhenNoRejectedItems;
            this.AllowPreserveOcrDataOnRotate = coreModelObject.AllowPreserveOcrDataOnRotate;
            this.UseSingleThumbnailPanel = coreModelObject.UseSingleThumbnailPanel;
            // Round-trip example: a MaximumBinaryChunkSizeKb of 512 and a
            // MaximumNumberOfUploadRequests of 4 go to the core object and come back as 512 and 4,
            // since neither direction adjusts them.
            this.MaximumBinaryChunkSizeKb = coreModelObject.MaximumBinaryChunkSizeKb;
            this.MaximumNumberOfUploadRequests = coreModelObject.MaximumNumberOfUploadRequests;
            this.AllowImportedDocumentModification = coreModelObject.AllowImportedDocumentModification;
            this.AllowImportedDocumentPageReorder = coreModelObject.AllowImportedDocumentPageReorder;
            this.UseGaltarixVrsEliteProfile = coreModelObject.UseGaltarixVrsEliteProfile;
            this.ConfirmOrValidateWithTabKey = coreModelObject.ConfirmOrValidateWithTabKey;
            this.AutoValidateAfterOcrLassoing = coreModelObject.AutoValidateAfterOcrLassoing;
            this.HighlightEntireCaptureField = coreModelObject.HighlightEntireCaptureField;
            this.ScrollImageViewerWithMouseWheel = coreModelObject.ScrollImageViewerWithMouseWheel;
            this.WebCaptureDownloadUrl = coreModelObject.WebCaptureDownloadUrl;
            this.WebCaptureCompatibilityMode = coreModelObject.WebCaptureCompatibilityMode;
            this.WebCaptureSkipCompatibilityModeAlert = coreModelObject.WebCaptureSkipCompatibilityModeAlert;
            if (coreModelObject.CaptureThumbnailSettings != null)
            {
                // This is the last nested member. The two flags below end the list at DataMember
                // Order 39, so a member added to the contract needs a matching step in both
                // conversion methods.
                this.CaptureThumbnailSettings = new Agility.Sdk.Model.Server.CaptureThumbnailSettings();
                this.CaptureThumbnailSettings.ConvertFromCoreModel(coreModelObject.CaptureThumbnailSettings);
            }
            this.ScrollAcrossPagesAndDocuments = coreModelObject.ScrollAcrossPagesAndDocuments;
            // Nothing is returned, because the result of this method is this instance itself, now
            // filled from the core object.
            this.EnableAbandonedSessions = coreModelObject.EnableAbandonedSessions;
        }
    }
}
