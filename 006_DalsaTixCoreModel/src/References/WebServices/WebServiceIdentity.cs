namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using DalsaTix.Core.Model;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Factories;


    /// <summary>
    /// This class acts as a WebService Identity
    /// </summary>
    [DataContract(Name = "WebServiceIdentity", Namespace = NameSpaceConstants.SdkHttpSchema)]
    public class WebServiceIdentity
    {
        #region Members

        private string id = string.Empty;
        private string name = string.Empty;
        private string latestProxyDllName = string.Empty;
        /// <summary>
        /// Defaults to true, so a newly built identity with a name but no id looks up its id from
        /// the server on first read.
        /// </summary>
        private bool automaticallyPopulate = true;

        #endregion

        #region Constructor

        public WebServiceIdentity()
        {
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// gets or sets the web service id.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "WebServiceIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The server is called only when lookup is enabled, the id is empty and a name is
                // set; if the lookup returns null, the id stays empty and the lookup runs again on
                // every read.
                if (true == automaticallyPopulate &&
                    string.IsNullOrEmpty(id) && string.IsNullOrEmpty(Name) == false)
                {
                    Logger.LogMessage("WebServiceIdentity.Id - get Id via automaticallyPopulate");

                    // Each lookup opens its own channel factory and disposes it here, so a simple
                    // property read can make a network call and throw on communication failure.
                    using (CoreServiceChannelFactory<Interfaces.Services.IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        Interfaces.Services.IServerService channel = channelFactory.CreateChannel();
                        WebServiceIdentity webServiceIdentity = null;
                        webServiceIdentity = channel.GetWebServiceIdentity(GlobalSettings.SystemSessionId, this);
                        if (webServiceIdentity != null)
                        {
                            // Reading the private field of the result avoids setting off another
                            // lookup from the returned object's own getter.
                            id = webServiceIdentity.id;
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
        /// gets or sets a value indicating whether to automatically populate. if set to <c>true</c> [automatically populate].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [automatically populate]; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticallyPopulate
        {
            get
            {
                return automaticallyPopulate;
            }

            set
            {
                automaticallyPopulate = value;
            }
        }

        /// <summary>
        /// gets or sets the web service name.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Gets or sets the webservice proxy DLL name.
        /// </summary>
        /// <value>The latest proxy DLL name.</value>
        [DataMember]
        public string LatestProxyDllName
        {
            get
            {
                return latestProxyDllName;
            }
            set
            {
                latestProxyDllName = value;
            }
        }
        #endregion

        #region Method Overrides Methods

        /// <summary>
        /// Overrides the ToString method to represent proper values according to verbose property.
        /// </summary>
        /// <returns>
        /// Returns the string representation of the datacontract.
        /// </returns>
        public override string ToString()
        {
            // Uses the field rather than the property so that logging or debugging never triggers
            // a server lookup.
            return string.Format(CultureInfo.InvariantCulture,
                "Id:{0}, AutomaticallyPopulate:{1}, Name:{2}, LatestProxyDllName:{3}",
                id, this.AutomaticallyPopulate, this.Name, this.LatestProxyDllName);
        }


        #endregion
        
        #region Private Methods
        /// <summary>
        /// Initialize members.
        /// </summary>
        private void Initialize()
        {
            id = string.Empty;
            name = string.Empty;
            latestProxyDllName = string.Empty;
            // Also used on deserialization, so received identities start with lookup enabled,
            // because AutomaticallyPopulate is not a data member.
            automaticallyPopulate = true;
        }

        #endregion

        #region Deserialization Handlers

        /// <summary>
        /// On serializing method.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Serializing turns off lookup on this instance for good, so later reads of Id after
            // sending never call the server.
            this.automaticallyPopulate = false;
        }


        /// <summary>
        /// On deserializing method.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Resets fields to empty because data contract deserialization skips the constructor
            // and field initializers.
            Initialize();
        }

        #endregion

    }
}
