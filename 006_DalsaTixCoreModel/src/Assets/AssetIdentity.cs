using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Assets
{
    /// <summary>
    /// Identity for an Asset, IE: <[name],[type],[id]>
    /// </summary>
    [DataContract]
    public class AssetIdentity
    {
        /// <summary>
        /// Constructor used by framework during deserialization. Or can also be constructed locally.
        /// </summary>
        public AssetIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "AssetIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {

                // With automatic population off, reading Id never contacts the service and returns
                // the stored value as it is.
                if (this.automaticallyPopulate)
                {

                    // The service is called only while the id is empty and a name is known. Once
                    // an id is stored, later reads skip the call.
                    if (string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(Name))
                    {
                        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IAssetService> channelFactory
                            = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                        {
                            // Looks the identity up by the name and type already set here, under
                            // the system session.
                            AssetIdentity tempId = channelFactory.CreateChannel().GetAssetIdentity(GlobalSettings.SystemSessionId, this);

                            if (tempId != null)
                            {
                                id = tempId.id;
                            }
                        }
                    }

                }

                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The Name.</value>
        [DataMember]
        public string Name
        { get; set; }

        /// <summary>
        /// Gets or sets the type of the asset.
        /// </summary>
        /// <value>The type of the asset.</value>
        [DataMember]
        public AssetType AssetType
        { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [automatically populate].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatically populate]; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticallyPopulate
        {
            get { return this.automaticallyPopulate; }
            set { this.automaticallyPopulate = value; }
        }

        /// <summary>
        /// Defaults to 0 through Initialize.
        /// </summary>
        [DataMember]
        public short StorageId
        { get; set; }

        public override string ToString()
        {
            // Uses the field, not the Id property, so logging an identity never triggers a service
            // lookup.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AssetType:{2}, AutomaticallyPopulate:{3}", this.id, this.Name, Convert.ToString(this.AssetType, CultureInfo.CurrentCulture), this.AutomaticallyPopulate);
        }

        #region Init and Serialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Goes through the Id setter, so no service lookup happens during construction.
            Id = string.Empty;
            Name = string.Empty;
            this.StorageId = 0;
            //Use automatic population by default.
            AutomaticallyPopulate = true;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContract deserialization skips constructors, so this resets defaults and turns
            // automatic population back on.
            Initialize();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Turns off lookups before members are read for serialization, so writing Id out never
            // calls the asset service. The flag stays off on this instance afterwards.
            this.automaticallyPopulate = false;
        }

        #endregion

        private bool automaticallyPopulate = true;

        private string id = string.Empty;

    }
}
