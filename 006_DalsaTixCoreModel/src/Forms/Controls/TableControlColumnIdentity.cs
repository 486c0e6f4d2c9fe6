/*
 * Wraps a single string Id for a table control column as a data contract. Construction and
 * deserialization both route through Initialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class TableControlColumnIdentity
    {

        public TableControlColumnIdentity()
        {
            Initialize();
        }

        [DataMember]
        public string Id { get; set; }

        private void Initialize()
        {

        }
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
