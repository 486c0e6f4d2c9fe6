using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
    /// <summary>
    /// Form build result for sever operation
    /// </summary>
    [DataContract()]
    public class BuildFormResult
    {
        /// <summary>
        /// Result constructor
        /// </summary>
        public BuildFormResult()
        {
            // Nothing is defaulted, so ErrorMessage and FormName start null and both existence
            // flags start false; a payload missing a member leaves that default in place.
            Initialize();
        }

        /// <summary>
        /// Error message
        /// </summary>
        [DataMember()]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Specify whether form exists on desktop
        /// </summary>
        [DataMember()]
        public bool DesktopFormExists { get; set; }

        /// <summary>
        /// Specify whether form exists on MFP device
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is known keyword in this context")]
        [DataMember()]
        public bool MFPFormExists { get; set; }

        /// <summary>
        /// Form Name
        /// </summary>
        [DataMember()]
        public string FormName { get; set; }

        /// <summary>
        /// Initialize the type of collection for data member
        /// </summary>
        private void Initialize()
        {
        }

        [OnSerializing()]
        private void OnSerializing(StreamingContext context)
        {
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization bypasses the constructor, so Initialize is also called here; any
            // default later added to Initialize applies to received results too.
            Initialize();
        }

    }
}
