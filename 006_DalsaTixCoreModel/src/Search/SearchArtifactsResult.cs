/*
 * Data-contract record for one artifact returned by a search. It carries the artifact's id,
 * version, name, document type and variant identities, search item kind, lock flag and
 * description. The constructor and the deserialization hook both run Initialize, so any default
 * placed there applies to new and deserialized instances alike. As written, Initialize sets
 * nothing.
 */
namespace DalsaTix.Core.Model.Search
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Resources;
    using Newtonsoft.Json;

    /// <summary>
    /// KnownType lets the data-contract serializer accept FormIdentity instances where the declared
    /// member types would not otherwise admit them.
    /// </summary>
    [DataContract]
    [KnownType(typeof(FormIdentity))]
    public class SearchArtifactsResult
    {
        public SearchArtifactsResult()
        {
            this.Initialize();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember]
        public VariantIdentity DocumentVariantIdentity { get; set; }

        [DataMember]        
        public SearchItemType SearchItemType { get; set; }

        [DataMember]
        public bool IsItemLocked { get; set; }

        [DataMember]
        public string Description { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// The data-contract serializer does not run constructors, so this hook is the only path by
        /// which Initialize reaches a deserialized instance.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
