/*
 * Serializable tag with an identity plus the date and resource of its last change; no member is
 * given a default.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Tags
{
    [DataContract]
    public class Tag
    {
        private TagIdentity identity;

        public Tag()
        {
            Initialize();
        }

        [DataMember]
        public TagIdentity Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]        
        public ResourceIdentity LastModifiedResource { get; set; }

        private void Initialize()
        {
            
        }

        /// <summary>
        /// Mirrors the constructor's Initialize call for deserialized tags, since the serializer
        /// does not run constructors.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
