/*
 * Two serializable flags saying whether a job overran its cost or its duration.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobOverrun
    {
        [DataMember]
        public Boolean CostOverrun { get; set; }

        [DataMember]
        public Boolean DurationOverrun { get; set; }
    }
}
