/*
 * Data contract for service replies, carrying a success flag and an error message.
 */
using System.Runtime.Serialization;

namespace Galtarix.ApAgility.Workflow
{
    [DataContract]
    public class UpdateJobPriorityResult
    {
        [DataMember]
        public bool Success { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
