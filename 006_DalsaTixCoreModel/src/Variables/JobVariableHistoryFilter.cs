/*
 * Data contract pairing a UsePerformDate flag with an optional, nullable PerformedDate.
 */
using System;

namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;

    [DataContract]
    public class JobVariableHistoryFilter
    {
        [DataMember]
        public bool UsePerformDate { get; set; }

        [DataMember]
        public DateTime? PerformedDate { get; set; }
    }
}
