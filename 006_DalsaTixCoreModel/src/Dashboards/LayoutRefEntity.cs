/*
 * Names and identifies a layout. Initialize gives Id a new generated value at construction and
 * before deserialization, and an Id in the data overrides it; ToString returns Name, which is null
 * until set.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class LayoutRefEntity
    {
        public LayoutRefEntity()
        {
            Initialize();
        }
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public virtual void Dispose() { }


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
