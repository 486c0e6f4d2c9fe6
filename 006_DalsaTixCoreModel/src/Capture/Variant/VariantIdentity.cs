/*
 * Identifies a variant by id, name and version, and defaults both strings to empty and the version
 * to zero, whether the object is built by the constructor or by deserialization.
 */
namespace DalsaTix.Core.Model.Capture.Variant
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.Serialization;

    [DataContract]
    [DebuggerDisplay("Name = {Name}, Version = {Version}, Id = {Id}")]
    public class VariantIdentity
    {
        public VariantIdentity(){
            Initialize();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Invariant culture keeps the decimal separator fixed, so an identity with Id "a", Name
        /// "b" and Version 1.5 prints as "Id:a, Name:b, Version:1.5" on any machine.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}", Id, Name, Version);
        }

        private void Initialize()
        {
            Id = string.Empty;
            Version = 0;
            Name = string.Empty;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
