/*
 * Describes a failure of an automatic activity as a data contract. It records the job, node and
 * activity type involved, method and program identifiers, error and exception codes with a
 * message, and an untyped payload. Only Process is given a starting value, by the constructor and
 * again before deserialization.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [DataContract]
    public class AutomaticActivityErrorInfo
    {
        public AutomaticActivityErrorInfo()
        {
            Initialize();
        }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public NodeIdentity NodeIdentity { get; set; }

        [DataMember]
        public LiveActivityType ActivityType { get; set; }

        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        [DataMember]
        public bool CancelActivity { get; set; }

        [DataMember]
        public string MethodNo { get; set; }

        [DataMember]
        public string ProgramId { get; set; }

        [DataMember]
        public ErrorCode ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string ExceptionCode { get; set; }

        [DataMember]
        public short DesignTimeType { get; set; }

        /// <summary>
        /// Typed as object, so its runtime type must be one DataContractSerializer can resolve, for
        /// example a declared known type, or serialization fails.
        /// </summary>
        [DataMember]
        public object CustomData { get; set; }

        /// <summary>
        /// Carries no DataMember attribute, so it is never serialized; after deserialization it
        /// holds the fresh empty ProcessIdentity created in OnDeserializing.
        /// </summary>
        public Processes.ProcessIdentity Process { get; set; }

        private void Initialize()
        {
            Process = new Processes.ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
