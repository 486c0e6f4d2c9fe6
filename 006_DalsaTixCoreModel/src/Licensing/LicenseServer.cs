/*
 * Data contract describing a license server endpoint: its host name, port number, and whether
 * connections use HTTPS.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseServer
    {
        public LicenseServer() { }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public int PortNumber { get; set; }
        [DataMember]
        public bool EnableHttps { get; set; }
    }
}
