/*
 * Holds the data for a new process map: the new process identity, a resource group, a category, a
 * server id, the map XML and a user id. Initialize creates blank identity objects for the process,
 * group and category, so these are never null after construction or deserialization. The string
 * members start null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessMapInfo
    {
        public ProcessMapInfo()
        {
            Initialize();
        }
        
        [DataMember]
        public ProcessIdentity NewProcess { get; set; }
        
        [DataMember]
        public ResourceIdentity Group { get; set; }
        
        [DataMember]
        public string ServerId { get; set; }
        
        [DataMember]
        public string NewProcessXml { get; set; }
        
        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string UserId { get; set; }
        
        private void Initialize()
        {
            NewProcess = new ProcessIdentity();
            Group = new ResourceIdentity();
            Category = new CategoryIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
