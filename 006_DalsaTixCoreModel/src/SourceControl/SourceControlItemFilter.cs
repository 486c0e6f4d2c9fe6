/*
 * Serializable filter on item name, item type and a CheckedOutByResource identity.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class SourceControlItemFilter
    {
        public SourceControlItemFilter()
        {
            this.Initialize();
        }
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public SourceControlItemType ItemType { get; set; }

        [DataMember]
        public ResourceIdentity CheckedOutByResource { get; set; }

        private void Initialize()
        {
            
        }

        /// <summary>
        /// Runs Initialize during deserialization, which the serializer otherwise performs without
        /// calling the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

    }
}
