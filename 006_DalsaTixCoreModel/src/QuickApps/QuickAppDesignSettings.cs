using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    /// This class represents the Quick app design settings.
    /// </summary>
    [DataContract]
    public class QuickAppDesignSettings
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public QuickAppDesignSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// A collection of key data fields that provides the available list of key data fields.
        /// </summary>
        [DataMember()]
        public KeyDataFieldCollection KeyDataFields { get; set; }

        /// <summary>
        /// Flag which indicates whether to always get the CNJ form.
        /// </summary>
        [DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "The name is correct")]
        public bool AlwaysGenerateCNJForm { get; set; }

        /// <summary>
        /// Maintenance access resources associated with the Quick app.
        /// </summary>
        [DataMember()]
        public ResourceIdentityCollection MaintenanceAccessResources { get; set; }

        /// <summary>
        /// Creation access Resources associated with the Quick app.
        /// </summary>
        [DataMember()]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Image asset identity to be used for a Quick app item.
        /// </summary>
        [DataMember()]
        public AssetIdentity Image { get; set; }

        /// <summary>
        /// Landing Page Description.
        /// </summary>
        [DataMember()]
        public string Description { get; set; }


        /// <summary>
        /// Creation access resources associated with the Quick app.
        /// </summary>
        [DataMember()]
        public ResourceIdentityCollection FunctionalAccessResources { get; set; }


        /// <summary>
        /// Initializes the data with default values.
        /// </summary>
        private void Initialize()
        {
            // Every collection and Image start non-null, so entries can be added and Image read
            // without a null check. Description and AlwaysGenerateCNJForm stay at null and false.
            this.KeyDataFields = new KeyDataFieldCollection();
            this.MaintenanceAccessResources = new ResourceIdentityCollection();
            this.FunctionalAccessResources = new ResourceIdentityCollection();
            // ResourceAccessTokens holds ResourceAccess entries, whereas the two resource lists
            // hold plain ResourceIdentity items.
            this.ResourceAccessTokens = new ResourceAccessCollection();
            this.Image = new AssetIdentity();
        }


        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read because the constructor is skipped on deserialization.
            // Collections omitted from the payload therefore stay empty instead of null.
            this.Initialize();
        }
    }
}
