/*
 * Data contract carrying a single machine identifier string, serialized under the SDK namespace
 * with the default member name.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LicenseMachineId")]
    public class LicenseMachineId
    {
        [DataMember]
        public string MachineId { get; set; }
    }
}
