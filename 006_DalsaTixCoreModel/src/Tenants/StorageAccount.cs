/*
 * Pairs a storage account's Id and Name identity with its connection string in one data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class StorageAccount
    {
        [DataMember]
        public StorageAccountIdentity Identity { get; set; }

        [DataMember]
        public string ConnectionString { get; set; }
    }
}
