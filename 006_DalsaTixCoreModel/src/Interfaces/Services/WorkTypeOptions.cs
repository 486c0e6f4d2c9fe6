/*
 * A serializable options object that holds one flag: whether maintenance access applies.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [DataContract]
    public class WorkTypeOptions
    {
        [DataMember]
        public bool ApplyMaintenanceAccess { get; set; }
    }
}
