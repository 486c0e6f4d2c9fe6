/*
 * Names and identifies a layout template and carries an IsLayoutChanged flag that starts false.
 * Initialize gives Id a new generated value at construction and before deserialization, and an Id
 * in the data replaces it; ToString returns Name, which is null until set.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class LayoutTemplateRefEntity
    {
        public LayoutTemplateRefEntity()
        {
            Initialize();
        }
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsLayoutChanged { get; set; }

        public virtual void Dispose() { }

        public override string ToString()
        {
            return Name;
        }

        private void Initialize()
        {
            Id = BinaryConverter.GenerateGuid();
            // DO NOT USE PROPERTIES UNLESS ALL PROPERTIES INSIDE HAVE BEEN INITIALIZED
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
