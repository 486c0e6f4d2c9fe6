namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.OAuthServer;

    /// <summary>
    /// ImportChannelEmailSettings
    /// </summary>
    /// <seealso cref="Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible{DalsaTix.Core.Model.CaptureSolutions.ImportChannelEmailSettings}" />
    [DataContract(Name = "ImportChannelEmailSettings ", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportChannelEmailSettings : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.ImportChannelEmailSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportChannelEmailSettings"/> class.
        /// </summary>
        public ImportChannelEmailSettings()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the import from email channel is enabled.
        /// </summary>
        /// <value>Indicates whether the import from email chanel is enabled.</value>
        [DataMember(IsRequired = false, Order = 0)]
        public bool Enabled
        {
            // No defaults are set in the constructor. Strings start as null, while the short enum
            // codes and the flags start at zero and false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Mesaage connector pool id.
        /// </summary>
        /// <value>The Mesaage connector pool id.</value>
        [DataMember(IsRequired = false, Order = 1)]
        public string MessageConnectorPoolId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets provider type.
        /// </summary>
        /// <value>The provider type.</value>
        [DataMember(IsRequired = false, Order = 2)]
        public short ProviderType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets mail box.
        /// </summary>
        /// <value>The mail box.</value>
        [DataMember(IsRequired = false, Order = 3)]
        public string MailBox
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets host server.
        /// </summary>
        /// <value>The host server.</value>
        [DataMember(IsRequired = false, Order = 4)]
        public string HostServer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets port.
        /// </summary>
        /// <value>The port.</value>
        [DataMember(IsRequired = false, Order = 5)]
        public string Port
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets password.
        /// </summary>
        /// <value>The password.</value>
        [DataMember(IsRequired = false, Order = 6)]
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets folder.
        /// </summary>
        /// <value>The folder.</value>
        [DataMember(IsRequired = false, Order = 7)]
        public string Folder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether includes sub folders.
        /// </summary>
        /// <value><c>true</c> if includes sub folders; otherwise, <c>false</c>.</value>
        [DataMember(IsRequired = false, Order = 8)]
        public bool IncludeSubFolders
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets post processing action.
        /// </summary>
        /// <value>The post processing action.</value>
        [DataMember(IsRequired = false, Order = 9)]
        public short PostProcessingAction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets move to folder.
        /// </summary>
        /// <value>The move to folder.</value>
        [DataMember(IsRequired = false, Order = 10)]
        public string MoveToFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is O authentication connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is o authentication connected; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 11)]
        public bool IsOAuthServerConnected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the O authentication server Identifiers.
        /// </summary>
        /// <value>
        /// The O authentication server identifiers.
        /// </value>
        [DataMember(IsRequired = false, Order = 12)]
        public OAuthServerIdentity OAuthServerIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the import connection identifier.
        /// This value is populated by TA/TFService.
        /// </summary>
        /// <value>
        /// The identifier of the import connection.
        /// </value>
        /// <remarks>
        /// This is used to reference the Import Connection in TFService.
        /// </remarks>
        [DataMember(IsRequired = false, Order = 13)]
        public string ImportConnectionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the import source identifier.
        /// This value is populated by TA/TFService.
        /// </summary>
        /// <value>
        /// The identifier of the import source.
        /// </value>
        /// <remarks>
        /// This is used to reference the Import Connection's ImportSource in TFService.
        /// </remarks>
        [DataMember(IsRequired = false, Order = 14)]
        public string ImportSourceId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the o authentication server.
        /// </summary>
        /// <value>
        /// The o authentication server.
        /// </value>
        [DataMember(IsRequired = false, Order = 15)]
        public global::Agility.Sdk.Model.OAuthServer.OAuthServer OAuthServer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the o authentication server operation.
        /// </summary>
        /// <value>
        /// The type of the o authentication server operation.
        /// </value>
        [DataMember(IsRequired = false, Order = 16)]
        public short OAuthServerOperationType
        {
            get;
            set;
        }

        /// <summary>
        /// Convers the data contract object to the respective core object.
        /// </summary>
        /// <returns>Converted object instance as Core Model.</returns>
        public global::DalsaTix.Core.Model.CaptureSolutions.ImportChannelEmailSettings ConvertToCoreModel()
        {
            // Every member is copied as it is, with no check that the connection values are
            // present or consistent. Null identity and server objects stay null.
            return new global::DalsaTix.Core.Model.CaptureSolutions.ImportChannelEmailSettings()
            {
                Enabled = this.Enabled,
                MessageConnectorPoolId = this.MessageConnectorPoolId,
                ProviderType = (global::DalsaTix.Core.Model.Enumerations.ImportChannelProvider)this.ProviderType,
                MailBox = this.MailBox,
                HostServer = this.HostServer,
                Port = this.Port,
                Password = this.Password,
                Folder = this.Folder,
                IncludeSubFolders = this.IncludeSubFolders,
                PostProcessingAction = (global::DalsaTix.Core.Model.Enumerations.ImportChannelPostProcessingAction)this.PostProcessingAction,
                MoveToFolder = this.MoveToFolder,
                IsOAuthServerConnected = this.IsOAuthServerConnected,
                OAuthServerIdentity = this.OAuthServerIdentity != null ? this.OAuthServerIdentity.ConvertToCoreModel() : null,
                ImportConnectionId = this.ImportConnectionId,
                ImportSourceId = this.ImportSourceId,
                OAuthServer = this.OAuthServer != null ? this.OAuthServer.ConvertToCoreModel() : null,
                OAuthServerOperationType = (global::DalsaTix.Core.Model.Enumerations.OAuthServerOperationType)this.OAuthServerOperationType
            };
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.ImportChannelEmailSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Enabled = coreModelObject.Enabled;
            this.MessageConnectorPoolId = coreModelObject.MessageConnectorPoolId;
            // Each enum is narrowed to short for the wire, and the reverse cast restores it.
            this.ProviderType = (short)coreModelObject.ProviderType;
            this.MailBox = coreModelObject.MailBox;
            this.HostServer = coreModelObject.HostServer;
            this.Port = coreModelObject.Port;
            // The password is copied in both directions, so it goes out in any response built from
            // this object.
            this.Password = coreModelObject.Password;
            this.Folder = coreModelObject.Folder;
            this.IncludeSubFolders = coreModelObject.IncludeSubFolders;
            this.PostProcessingAction = (short)coreModelObject.PostProcessingAction;
            this.MoveToFolder = coreModelObject.MoveToFolder;
            this.IsOAuthServerConnected = coreModelObject.IsOAuthServerConnected;
            // A null core identity leaves any existing OAuthServerIdentity in place; it is not
            // reset to null.
            if (coreModelObject.OAuthServerIdentity != null)
            {
                this.OAuthServerIdentity = new OAuthServerIdentity();
                this.OAuthServerIdentity.ConvertFromCoreModel(coreModelObject.OAuthServerIdentity);
            }

            this.ImportConnectionId = coreModelObject.ImportConnectionId;
            this.ImportSourceId = coreModelObject.ImportSourceId;
            // The same rule applies to OAuthServer. A new instance is made only when the core one
            // is present.
            if (coreModelObject.OAuthServer != null)
            {
                this.OAuthServer = new global::Agility.Sdk.Model.OAuthServer.OAuthServer();
                this.OAuthServer.ConvertFromCoreModel(coreModelObject.OAuthServer);
            }

            this.OAuthServerOperationType = (short)coreModelObject.OAuthServerOperationType;
        }
    }
}
