using DalsaTix.Core.Model.Categories;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Assets
{
    /// <summary>
    /// Summary of asset.
    /// </summary>
    [DataContract]
    public class AssetSummary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetSummary"/> class.
        /// </summary>
        public AssetSummary()
        {
            // Both members are created up front so a new summary never has a null identity or
            // category.
            this.Identity = new AssetIdentity();
            // The deserializer does not run this constructor, so received summaries keep only what
            // the payload contains.
            this.Category = new CategoryIdentity();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public AssetIdentity Identity
        { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description
        { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category
        { get; set; }

        /// <summary>
        /// Gets or sets the version of the .NET Assembly.
        /// </summary>
        /// <value>The .NET Assembly Version.</value>
        [DataMember]
        public decimal? AssemblyDotNetVersion { get; set; }
    }
}
