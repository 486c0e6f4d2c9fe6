/*
 * Carries an asset's identity, category, description, modification date and content, either as a
 * byte array or as a stream, through data-contract serialization. The constructor and the
 * deserialization hook both run Initialize, so Identity and Category start as empty objects rather
 * than null.
 */
namespace DalsaTix.Core.Model.Assets
{
    #region namespaces

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;

    #endregion

    [DataContract]
    public class Asset
    {
        public Asset()
        {
            Initialize();
        }

        [DataMember]
        public AssetIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="we need to port as it is, Hnece no changes are required.")]
        public byte[] AssetData { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public Stream AssetDataStream { get; set; }

        [DataMember]
        public decimal? AssemblyDotNetVersion { get; set; }

        private void Initialize()
        {
            this.Identity = new AssetIdentity();
            this.Category = new CategoryIdentity();
        }

        /// <summary>
        /// The data-contract serializer does not run constructors, so this hook supplies the same
        /// non-null Identity and Category. It fires before any member is read, and values present
        /// in the payload then replace them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
