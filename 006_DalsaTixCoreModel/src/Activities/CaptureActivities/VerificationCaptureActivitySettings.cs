/*
 * Holds the serializable configuration of a verification capture activity: whether it may complete
 * with invalid fields and which page rendition is displayed by default.
 * DefaultDisplayPageRendition is set to -1 both in the constructor and before data-contract
 * deserialization, so it stays -1 when the serialized data omits it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    #region VerificationCaptureActivitySettings Class

    [DataContract]
    public class VerificationCaptureActivitySettings : ActivitySettings
    {
        #region Public APIs

        public VerificationCaptureActivitySettings()
        {
            Initialize();
        }

        [DataMember]
        public bool AllowCompleteActivityWithInvalidFields { get; set; }

        /// <summary>
        /// The default is -1 rather than 0.
        /// </summary>
        [DataMember]
        public short DefaultDisplayPageRendition { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the -1 default; AllowCompleteActivityWithInvalidFields is left false.
        /// </summary>
        private void Initialize()
        {
            DefaultDisplayPageRendition = -1;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook restores the -1 default
        /// before member values are applied.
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
