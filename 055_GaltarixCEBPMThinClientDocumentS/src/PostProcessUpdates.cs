/*
 * Carries two validation result containers, source and destination, as a data contract whose
 * serialized member names are fixed by the attributes rather than by the field names.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class PostProcessUpdates
    {
        [DataMember(Name = "sourceValidationResult")]
        public ValidationDataContainer sourceValidationResult;

        [DataMember(Name = "destinationValidationResult")]
        public ValidationDataContainer destinationValidationResult;

        /// <summary>
        /// Both results start null until a caller assigns them.
        /// </summary>
        public PostProcessUpdates()
        {
            sourceValidationResult = null;
            destinationValidationResult = null;
        }
    }
}
