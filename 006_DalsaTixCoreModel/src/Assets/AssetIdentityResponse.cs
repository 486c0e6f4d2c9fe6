#region Using

using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace DalsaTix.Core.Model.Assets
{
    #region AssetIdentityResponse

    /// <summary>
    /// Used to pass the asset identity back from a service that creates an asset.
    /// String value Id is public for serialization. 
    /// Must be only constructed from serializer
    /// </summary>
    [MessageContract]
    public class AssetIdentityResponse
    {
        /// <summary>
        /// Constructor used by framework during deserialization.
        /// </summary>
        public AssetIdentityResponse()
        {
            Initialize();
        }

        /// <summary>
        /// Shared by the constructor and OnDeserializing, so both paths leave the same defaults.
        /// </summary>
        private string id = string.Empty;

        /// <summary>
        /// To be used during serialization only
        /// </summary>
        [MessageHeader]
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Gets or sets the Name name.
        /// </summary>
        /// <value> 
        /// Asset Name.
        /// </value>
        [MessageHeader]
        public string Name
        { get; set; }

        /// <summary>
        /// Gets or sets the asset type.
        /// </summary>
        /// <value>
        /// The type of the asset.
        /// </value>
        [MessageHeader]
        public AssetType AssetType
        { get; set; }



        #region Initialization and serialization
        /// <summary>
        /// Id and Name start as empty strings rather than null. AssetType keeps its enum default.
        /// </summary>
        private void Initialize()
        {
            Id = string.Empty;
            Name = string.Empty;
        }

        /// <summary>
        /// The serializer bypasses the constructor, so Id and Name are reset to empty before header
        /// values are applied.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion

    }

    #endregion
}
