/*
 * Holds the serializable configuration of a validation capture activity: classification group
 * choice, whether the activity may complete with invalid fields, default display rendition and
 * document editing permissions. Initialize sets DefaultDisplayPageRendition to -1 and
 * InheritDocumentModifySettings to true. It runs from the constructor and again before
 * data-contract deserialization, which skips constructors. Members absent from the data therefore
 * keep these defaults rather than 0 and false.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    #region ValidationCaptureActivitySettings Class

    [DataContract]
    public class ValidationCaptureActivitySettings : ActivitySettings
    {
        #region Public APIs

        public ValidationCaptureActivitySettings()
        {
            Initialize();
        }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        [DataMember]
        public bool? ProcessLevel { get; set; }

        [DataMember]
        public ClassificationGroupLevel ClassificationGroupLevel { get; set; }

        /// <summary>
        /// Starts false, so completing with invalid fields is off unless it is set.
        /// </summary>
        [DataMember]
        public bool AllowCompleteActivityWithInvalidFields { get; set; }

        /// <summary>
        /// Defaults to -1 through Initialize rather than 0.
        /// </summary>
        [DataMember]
        public short DefaultDisplayPageRendition { get; set; }

        [DataMember]
        public bool InheritDocumentModifySettings { get; set; }

        [DataMember]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        [DataMember]
        public bool AllowRotateReorderImportedImages { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// The only place defaults are set; both the constructor and the deserialization hook
        /// depend on it.
        /// </summary>
        private void Initialize()
        {
            DefaultDisplayPageRendition = -1;
            InheritDocumentModifySettings = true;
        }

        /// <summary>
        /// Called before member values are read, so serialized values still override the defaults.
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
