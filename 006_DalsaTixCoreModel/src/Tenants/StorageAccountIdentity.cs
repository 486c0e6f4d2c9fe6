/*
 * Carries only a storage account's Id and Name, without its connection string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class StorageAccountIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
