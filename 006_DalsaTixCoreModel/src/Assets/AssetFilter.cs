/*
 * Holds the criteria for finding assets: category, resource, free search text and asset type,
 * passed through data-contract serialization. Initialize gives none of the members a default.
 * Unset references stay null, and AssetType keeps the zero value of its enum.
 */
namespace DalsaTix.Core.Model.Assets
{
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using System.Runtime.Serialization;

    [DataContract]
    public class AssetFilter
    {
        public AssetFilter()
        {
            Initialize();
        }

        #region Data Members

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public ResourceIdentity Resource { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public AssetType AssetType { get; set; }

        #endregion Data Members

        #region Methods
        private void Initialize()
        {
       
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {}

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
