/*
 * Serializable filter carrying a name and a working folder; both start null and are set by the
 * caller.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class GetItemsFilter
    {
        public GetItemsFilter()
        {
            this.Initialize();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string WorkingFolder { get; set; }

        private void Initialize()
        {

        }

        /// <summary>
        /// The serializer skips constructors, so this hook runs Initialize on deserialized
        /// instances too.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
