/*
 * CaptureInitializationData is a serializable data contract that bundles everything a capture
 * session starts with. This covers the session init result, document and folder types, scan,
 * separation and barcode/patchcode profiles, permissions, batch and job identity, page rendition
 * choices, upload limits and many user interface switches. The two collection Add methods create a
 * missing collection on first use and then add to it, so repeated calls add to the same
 * collection. Initialize nulls the reference members and zeroes the default rendition. It runs
 * from the constructor and from the OnDeserializing hook, because the data contract serializer
 * does not call constructors.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Server;
using KTAPl = Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// SessionInitResult is declared as object, so the serializer needs this known type to write
    /// and read a session init result stored in it. A runtime type the serializer does not know
    /// would fail to serialize.
    /// </summary>
    [KnownType(typeof(KTAPl.SessionInitResult))]
    [DataContract]
    public class CaptureInitializationData
    {
        public CaptureInitializationData() { Initialize(); }

        [DataMember]
        public object SessionInitResult { get; set; }

        [DataMember]
        public DocumentTypeCollection UsedDocumentTypes { get; set; }

        [DataMember]
        public DocumentTypeCollection DocumentTypes { get; set; }

        [DataMember]
        public DocumentType DocumentType { get; set; }

        [DataMember]
        public FolderTypeCollection FolderTypes { get; set; }

        [DataMember]
        public ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        [DataMember]
        public SeparationProfileCollection SeparationProfiles { get; set; }

        [DataMember]
        public BarcodePatchcodeProfile BarcodePatchcodeProfile { get; set; }

        [DataMember]
        public CapturePermissions CapturePermissions { get; set; }

        [DataMember]
        public string BatchId { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag",
            Justification = "Property Name is correct.")]
        public bool SingleDocumentFlag { get; set; }

        [DataMember]
        public JobActivity JobActivity { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public bool AllowActivityWithInvalidFields { get; set; }

        [DataMember]
        public HotKeyMappingCollection HotKeyMappings { get; set; }

        [DataMember]
        public PageRenditionCollection PageRenditions { get; set; }

        [DataMember]
        public short DefaultPageRendition { get; set; }

        [DataMember]
        public bool SaveScannedImageAsPageRendition { get; set; }

        [DataMember]
        public short ScannedImagePageRendition { get; set; }

        [DataMember]
        public EndOfActivityBehavior EndOfActivityBehaviors { get; set; }

        [DataMember]
        public bool AutoNavigateToRejectedItems { get; set; }

        [DataMember]
        public bool AllowCompletionOnlyWhenNoRejectedItems { get; set; }

        /// <summary>
        /// Members marked IsRequired = false may be absent from incoming data. They then keep their
        /// CLR defaults of false, 0 or null.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr",
            Justification = "needed")]
        [DataMember(IsRequired = false)]
        public bool AllowPreserveOcrDataOnRotate { get; set; }

        [DataMember(IsRequired = false)]
        public bool UseSingleThumbnailPanel { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Kb",
            Justification = "Required")]
        [DataMember(IsRequired = false)]
        public int MaximumBinaryChunkSizeKb { get; set; }

        [DataMember(IsRequired = false)]
        public int MaximumNumberOfUploadRequests { get; set; }

        [DataMember(IsRequired = false)]
        public bool AllowImportedDocumentModification { get; set; }

        [DataMember(IsRequired = false)]
        public bool AllowImportedDocumentPageReorder { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        [DataMember(IsRequired = false)]
        public bool UseGaltarixVrsEliteProfile { get; set; }

        [DataMember(IsRequired = false)]
        public bool ConfirmOrValidateWithTabKey { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember(IsRequired = false)]
        public bool AutoValidateAfterOcrLassoing { get; set; }

        [DataMember(IsRequired = false)]
        public bool HighlightEntireCaptureField { get; set; }

        [DataMember(IsRequired = false)]
        public bool ScrollImageViewerWithMouseWheel { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "ok")]
        [DataMember(IsRequired = false)]
        public string WebCaptureDownloadUrl { get; set; }

        [DataMember(IsRequired = false)]
        public bool WebCaptureCompatibilityMode { get; set; }

        [DataMember(IsRequired = false)]
        public bool WebCaptureSkipCompatibilityModeAlert { get; set; }

        [DataMember(IsRequired = false)]
        public CaptureThumbnailSettings CaptureThumbnailSettings { get; set; }

        [DataMember(IsRequired = false)]
        public bool ScrollAcrossPagesAndDocuments { get; set; }

        [DataMember(IsRequired = false)]
        public bool EnableAbandonedSessions { get; set; }

        /// <summary>
        /// Creates the collection only when the property is null, so the first call works on a
        /// fresh instance and later calls add to that same collection.
        /// </summary>
        public void AddVrsProfiles(List<ScanVrsProfile> listOfProfiles)
        {
            if (ScanVrsProfiles == null)
            {
                ScanVrsProfiles = new ScanVrsProfileCollection();
            }

            ScanVrsProfiles.AddRange(listOfProfiles);
        }

        /// <summary>
        /// Follows the same pattern as AddVrsProfiles, but for separation profiles.
        /// </summary>
        public void AddSeparationProfiles(List<SeparationProfile> listOfProfiles)
        {
            if (SeparationProfiles == null)
            {
                SeparationProfiles = new SeparationProfileCollection();
            }

            SeparationProfiles.AddRange(listOfProfiles);
        }

        public void AddBarcodePatchcodeProfile(BarcodePatchcodeProfile profile)
        {
            if (BarcodePatchcodeProfile == null)
            {
                BarcodePatchcodeProfile = new BarcodePatchcodeProfile();
            }

            // The property ends as the argument in every case, so passing null leaves it null.
            BarcodePatchcodeProfile = profile;
        }

        /// <summary>
        /// Only the reference members and DefaultPageRendition are reset here. The remaining bool,
        /// int and short members start at their CLR defaults in both new and deserialized
        /// instances, since the serializer creates objects zeroed.
        /// </summary>
        private void Initialize()
        {
            FolderTypes = null;
            UsedDocumentTypes = null;
            DocumentTypes = null;
            DocumentType = null;
            SessionInitResult = null;
            ScanVrsProfiles = null;
            SeparationProfiles = null;
            CapturePermissions = null;
            BatchId = null;
            DefaultPageRendition = 0;
            PageRenditions = null;
            BarcodePatchcodeProfile = null;
        }

        /// <summary>
        /// Runs before any member values are read, so members absent from the payload stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
