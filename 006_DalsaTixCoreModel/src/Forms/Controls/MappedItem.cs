/*
 * Names a mapped item and records its ParameterSource, serialized by data contract. The default
 * constructor and the deserialization hook both go through Initialize. The two-argument
 * constructor assigns the fields directly.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class MappedItem
    {
        private string name;
        private ParameterSource source;

        public MappedItem()
        {
            Initialize();
        }

        /// <summary>
        /// Sets both fields as given, with no checks, so a null name is kept as is. It skips
        /// Initialize.
        /// </summary>
        public MappedItem(string name, ParameterSource source)
        {
            this.name = name;
            this.source = source;
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public ParameterSource Source
        {
            get { return source; }
            set { source = value; }
        }

        private void Initialize()
        {

        }
        /// <summary>
        /// Runs Initialize before members are read, because deserialization calls no constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
