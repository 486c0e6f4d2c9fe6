/*
 * Pairs an error message with a process identity as a serializable data contract. Initialize
 * assigns nothing, so both members start null after construction and after deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class DeleteProcessError
    {
        public DeleteProcessError()
        {
            Initialize();
        }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public ProcessIdentity Process { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
