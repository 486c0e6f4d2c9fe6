/*
 * Holds the serializable configuration of a separation and classification capture activity:
 * classification group choice, separation profile and how documents are rejected on exceptions.
 * The constructor sets nothing, so every member starts at its type's default of null, false or the
 * zero enum value. There is no OnDeserializing hook, so members missing from serialized data also
 * keep those defaults.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    #region SeparationClassificationCaptureActivitySettings Class

    [DataContract]
    public class SeparationClassificationCaptureActivitySettings : ActivitySettings
    {
        #region Public APIs

        public SeparationClassificationCaptureActivitySettings()
        {
        }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Nullable, so an unset value is distinct from false.
        /// </summary>
        [DataMember]
        public bool? ProcessLevel { get; set; }

        [DataMember]
        public SeparationProfileIdentity SeparationProfile { get; set; }

        [DataMember]
        public ClassificationGroupLevel ClassificationGroupLevel { get; set; }

        /// <summary>
        /// Defaults to the enum's zero value, because neither the constructor nor deserialization
        /// assigns it.
        /// </summary>
        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        #endregion
    }
    #endregion
}
