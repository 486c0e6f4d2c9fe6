/*
 * Pairs a property value with its source and a display name, all strings, as a data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Common
{
    [DataContract]
    public class PropertyValueSource
    {
        public PropertyValueSource()
        {
            this.Initialize();
        }

        [DataMember]
        public string PropertyValue { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Runs from the constructor and before deserialization, so all three strings start empty
        /// rather than null.
        /// </summary>
        private void Initialize()
        {
            this.PropertyValue = string.Empty;
            this.Source = string.Empty;
            this.DisplayName = string.Empty;
        }
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
