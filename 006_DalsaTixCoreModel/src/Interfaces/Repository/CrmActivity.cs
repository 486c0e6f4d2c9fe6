using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [DataContract]
    public class CrmActivity
    {
        [DataMember]
        public string VirtualFolderPath { get; set; }
    }
}
