/*
 * Summarizes a variant with its identity, the resource that locks it, a description and a
 * category. Construction and deserialization both set a fresh, empty VariantIdentity, so the
 * debugger display can read its members, while LockedBy and Category start as null and Description
 * is left unset.
 */
namespace DalsaTix.Core.Model.Capture.Variant {
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Resources;

    [DataContract]
    [DebuggerDisplay("Name = {VariantIdentity.Name}, Version = {VariantIdentity.Version}, Id = {VariantIdentity.Id}")]
    public class VariantSummary {
        public VariantSummary(){
            Initialize();
        }

        [DataMember]
        public VariantIdentity VariantIdentity { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        private void Initialize() {
            this.VariantIdentity = new VariantIdentity();
            this.LockedBy = null;
            this.Category = null;
        }

        /// <summary>
        /// Needed because deserialization bypasses the constructor, and without it VariantIdentity
        /// would stay null when the data omits it.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context) {
            this.Initialize();
        }
    }
}
