/*
 * Holds, for document review, validation and verification activities, the end-of-activity
 * behaviour and whether its settings are shown. Defaults come from Initialize, which runs from the
 * constructor and again before deserialization.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class EndOfActivityBehavior
    {
        public EndOfActivityBehavior()
        {
            Initialize();
        }

        [DataMember(IsRequired = false)]
        public EndOfActivityBehaviourOption DocumentReviewActivityBehavior { get; set; }

        [DataMember(IsRequired = false)]
        public bool ShowDocumentReviewActivitySettings { get; set; }

        [DataMember(IsRequired = false)]
        public EndOfActivityBehaviourOption ValidationActivityBehavior { get; set; }

        [DataMember(IsRequired = false)]
        public bool ShowValidationActivitySettings { get; set; }

        [DataMember(IsRequired = false)]
        public EndOfActivityBehaviourOption VerificationActivityBehavior { get; set; }

        [DataMember(IsRequired = false)]
        public bool ShowVerificationActivitySettings { get; set; }

        /// <summary>
        /// Each behaviour defaults to prompting for completion when valid and each settings flag to
        /// true; because the data members are optional and this runs before deserialization, a
        /// payload that omits any of them keeps these values.
        /// </summary>
        private void Initialize()
        {
            DocumentReviewActivityBehavior = EndOfActivityBehaviourOption.PromptToCompleteTheActivityWhenValid;
            ValidationActivityBehavior = EndOfActivityBehaviourOption.PromptToCompleteTheActivityWhenValid;
            VerificationActivityBehavior = EndOfActivityBehaviourOption.PromptToCompleteTheActivityWhenValid;
            ShowDocumentReviewActivitySettings = true;
            ShowValidationActivitySettings = true;
            ShowVerificationActivitySettings = true;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
