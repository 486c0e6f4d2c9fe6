/*
 * Data contract pairing a job's identity with a virtual folder configuration held as a plain
 * string, plus a serializable collection of such pairs.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.VirtualFolders
{
     [DataContract]
    public class VirtualFolderConfiguration
    {
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public string VirtualFolderConfig { get; set; }
    }

    [CollectionDataContractAttribute]
    public class VirtualFolderConfigurationCollection : BaseCollection<VirtualFolderConfiguration>
    {

    }
}
