/*
 * A serializable record of one variable change. It holds the variable's identity, its type as a
 * raw Int16, the value before and after, the set time with a separate seconds field, the job and
 * node, and a count of embedded processes. It has no logic or defaults.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class JobVariableHistory
    {
        [DataMember]
        public VariableIdentity VariableIdentity { get; set; }

        [DataMember]
        public Int16 VariableType { get; set; }

        [DataMember]
        public object VariableValueBefore { get; set; }

        [DataMember]
        public object VariableValueAfter { get; set; }

        [DataMember]
        public DateTime SetTime { get; set; }

        [DataMember]
        public Int16 SetTimeSeconds { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public Nodes.NodeIdentity NodeIdentity { get; set; }

        [DataMember]
        public Int16 EmbeddedProcessCount { get; set; }
        
    }
}
