/*
 * Holds the serializable configuration of a scan capture activity: classification group choice,
 * scan, separation and barcode profiles, rendition options, editing permissions and an after-scan
 * event. Initialize sets the only non-zero defaults, -1 for DefaultDisplayPageRendition and true
 * for InheritDocumentModifySettings. It runs from the constructor and again just before
 * data-contract deserialization, because DataContractSerializer does not call constructors. As a
 * result, members that are missing from the serialized data keep these defaults instead of 0 and
 * false.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    #region ScanCaptureActivitySettings Class

    [DataContract]
    public class ScanCaptureActivitySettings : ActivitySettings
    {
        #region Public APIs

        public ScanCaptureActivitySettings()
        {
            Initialize();
        }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Nullable, so three states can be stored, including unset.
        /// </summary>
        [DataMember]
        public bool? ProcessLevel { get; set; }

        /// <summary>
        /// Nothing here creates this collection, so it stays null until it is assigned or
        /// deserialized.
        /// </summary>
        [DataMember]
        public ScanVrsProfileIdentityCollection ScanVrsProfiles { get; set; }

        [DataMember]
        public SeparationProfileIdentity SeparationProfile { get; set; }

        [DataMember]
        public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile { get; set; }

        [DataMember]
        public ScanVrsProfileIdentity DefaultScanVrsProfile { get; set; }

        [DataMember]
        public ClassificationGroupLevel ClassificationGroupLevel { get; set; }
        
        [DataMember]
        public RenditionLevel RenditionLevel { get; set; }

        [DataMember]
        public bool SaveScannedImageAsPageRendition { get; set; }

        [DataMember]
        public short PageRendition { get; set; }

        /// <summary>
        /// Defaults to -1, the value that the comparison code in DocumentReviewCaptureActivity
        /// reports as using the highest available rendition.
        /// </summary>
        [DataMember]
        public short DefaultDisplayPageRendition { get; set; }

        [DataMember]
        public bool AutoNavigateToRejectedItems { get; set; }

        [DataMember]
        public bool AllowCompletionOnlyWhenNoRejectedItems { get; set; }

        [DataMember]
        public bool InheritDocumentModifySettings { get; set; }

        [DataMember]
        public bool AllowRotateReorderImportedImages { get; set; }

        [DataMember]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        [DataMember]
        public EventIdentity AfterScanEvent { get; set; }

        [DataMember]
        public ScanCaptureOption ScanCaptureOption { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Without this step, an object created by deserialization from data lacking these members
        /// would have 0 and false instead.
        /// </summary>
        private void Initialize()
        {
            DefaultDisplayPageRendition = -1;
            InheritDocumentModifySettings = true;
        }

        /// <summary>
        /// Runs before the serialized members are applied, so values that are present in the data
        /// still replace the defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
    #endregion
}
