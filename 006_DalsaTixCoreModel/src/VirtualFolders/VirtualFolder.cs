using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.VirtualFolders
{
    [DataContract]
    public class VirtualFolder
    {
        [DataMember]
        public string FolderId { get; set; }
    }
}
