/*
 * Identifies a custom service by id, name, numeric version and group, with defaults set on
 * construction and again before deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract()]
    public class CustomServiceIdentity
    {
        public CustomServiceIdentity()
        {
            Initialize();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public CustomServiceGroupIdentity Group { get; set; }

        /// <summary>
        /// Only Version and Group get defaults; Id and Name stay null until they are assigned.
        /// </summary>
        void Initialize()
        {
            Version = 0.0;
            Group = new CustomServiceGroupIdentity();
        }

        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
