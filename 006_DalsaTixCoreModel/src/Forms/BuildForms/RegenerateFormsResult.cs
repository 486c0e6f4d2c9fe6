using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
    /// <summary>
    /// Build Result for bulk build forms result
    /// </summary>
    [DataContract()]
    public class RegenerateFormsResult
    {
        /// <summary>
        /// Initialize regenrate form rult
        /// </summary>
        public RegenerateFormsResult()
        {
            Initialize();
        }

        /// <summary>
        /// Errors generated while building form
        /// </summary>
        [DataMember()]
        public StringCollection Errors { get; set; }

        /// <summary>
        /// Warnings generated while building form
        /// </summary>
        [DataMember()]
        public StringCollection Warnings { get; set; }
        
        /// <summary>
        /// Initialize the type of collection for data member
        /// </summary>
        private void Initialize()
        {
            // Both collections start empty rather than null, so builders can append errors and
            // warnings directly and callers can read Count.
            Errors = new StringCollection();
            Warnings = new StringCollection();
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Rebuilt here because deserialization skips the constructor; an omitted list arrives
            // empty instead of null.
            Initialize();
        }
    }
}
