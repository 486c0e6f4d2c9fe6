/*
 * Serializable SharePoint connection settings: a site, its web address, its web service address
 * and a template, all held as plain strings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class Sharepoint
    {
        [DataMember]
        public string Site { get; set; }

        [DataMember]
        public string WebUrl { get; set; }

        [DataMember]
        public string WebServiceUrl { get; set; }

        [DataMember]
        public string Template { get; set; }
    }
}
