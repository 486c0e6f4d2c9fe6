/*
 * Serializable data contract that holds a single job category value.
 */
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PISettings
    {
        [DataMember]
        public PIJobCategory PiJobCategory { get; set; }
    }
}
