/*
 * Records the outcome of one classification or extraction training run as a list of notes and a
 * quality percentage. A new or deserialized result starts with no notes and a quality of 0.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Result of document training (classification or extraction)</summary>
    [DataContract]
    public class TrainingResult
    {
        /// <summary>Default constructor</summary>
        public TrainingResult()
        {
            Initialize();
        }

        #region public

        /// <summary>Result notes</summary>
        [DataMember]
        public StringCollection Notes { get; set; }

        /// <summary>Quality in percents</summary>
        [DataMember]
        public int Quality { get; set; }

        #endregion

        #region private

        private void Initialize()
        {
            Notes = new StringCollection();
            // Zero is also the value left when a payload has no Quality member, because the hook
            // sets it before members are filled.
            Quality = 0;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
