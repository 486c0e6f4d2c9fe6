/*
 * Holds step-based validation settings: an enabled flag and a collection of steps. Initialize
 * leaves Steps null on construction and before deserialization, so an instance has no collection
 * until a caller or payload supplies one.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Step based validation settings model class.</summary>
    [DataContract]
    public class ValidationStep
    {
        /// <summary>Constructor</summary>
        public ValidationStep()
        {
            Initialize();
        }
        /// <summary>List of validation steps</summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "ok")]
        public MultiStepValidationCollection Steps { get; set; }

        /// <summary>Is step validation enabled in project</summary>
        [DataMember]
        public bool Enabled { get; set; }

        #region private

        private void Initialize()
        {
            Enabled = false;
            // Because Steps is null here, code must check it for null before reading or adding
            // steps. Enabled does not create the list, so a payload that sets the flag but omits
            // Steps still leaves it null.
            Steps = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
