/*
 * Extends JobListControl with a set of boolean Use flags and two SessionVariableIdentity values.
 * DataContractSerializer writes JobListControl's data members before these, and a flag missing
 * from incoming data stays false. The base type must itself be a data contract or serializable
 * type for this class to serialize.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Variables;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardJobListPortal : JobListControl
    {
        /// <summary>
        /// Every flag defaults to false, so a freshly constructed portal has all of them off.
        /// </summary>
        [DataMember]
        public bool UseJobId
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCaseReference
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCreationDate
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCompletionDate
        {
            get;
            set;
        }

        [DataMember]
        public bool UseDueDate
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCreatedBy
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobOwner
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobStatus
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCategory
        {
            get;
            set;
        }

        [DataMember]
        public bool UseProcess
        {
            get;
            set;
        }

        [DataMember]
        public bool UseProcessVersion
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobType
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobPriority
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobState
        {
            get;
            set;
        }

        /// <summary>
        /// Only a flag; this class holds no limit value.
        /// </summary>
        [DataMember]
        public bool UseRetrievalLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Renaming this property changes its data member name and breaks readers that expect
        /// UseJobSLA.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool UseJobSLA
        {
            get;
            set;
        }

        [DataMember]
        public bool UseScore
        {
            get;
            set;
        }

        /// <summary>
        /// Held independently of UseCreatedByGlobalVariable; nothing here requires this identity to
        /// be non-null when that flag is true.
        /// </summary>
        [DataMember]
        public SessionVariableIdentity CreatedByGlobalVariable
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCreatedByGlobalVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Paired the same way as the created-by variable: JobOwnerGlobalVariable and
        /// UseJobOwnerGlobalVariable are set separately, and either can change without the other.
        /// </summary>
        [DataMember]
        public SessionVariableIdentity JobOwnerGlobalVariable
        {
            get;
            set;
        }

        [DataMember]
        public bool UseJobOwnerGlobalVariable
        {
            get;
            set;
        }
    }
}
