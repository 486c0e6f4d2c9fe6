/*
 * Adds the last modifier's name to the process summary contract and provides a collection type for
 * lists of these details.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessDetail : ProcessSummary
    {
        public ProcessDetail()
        {
            Initialize();
        }

        [DataMember]
        public string LastModifiedBy { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// Serializer-built instances skip the constructor, so this hook runs the same setup
        /// instead.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Used to manage ProcessDetail objects.
    /// </summary>
    [CollectionDataContract]
    public class ProcessDetailCollection : BaseCollection<ProcessDetail> { }
}
