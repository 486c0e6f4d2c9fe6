/*
 * Holds the serializable record of an email domain, an identifier with its name, and a collection
 * contract for exchanging lists of them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class EmailDomain
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string DomainName { get; set; }
    }

    [CollectionDataContract]
    public class EmailDomainCollection : BaseCollection<EmailDomain>
    {

    }
}
