using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// <para>This sub class defines the Business Rule’s Unique ID and Name. </para>
    /// </summary>
    [DataContract]
    public class BusinessRuleIdentity
    {
        #region Member Variables

        /// <summary>
        /// Stores the Business Rule Version
        /// </summary>
        private double version;

        /// <summary>
        /// Stores the Business Rule Id.
        /// </summary>
        private string id = string.Empty;

        /// <summary>
        /// Defines whether or not to go to the server to get the identity from the name.
        /// </summary>
        private bool automaticallyPopulate = true;

        /// <summary>
        /// Stores the Business Rule name.
        /// </summary>
        private string name = String.Empty;

        /// <summary>
        /// Stores the ProcessId
        /// </summary>
        private string processId = String.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new BusinessRuleIdentity object.
        /// </summary>
        public BusinessRuleIdentity()
        {
            Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// <para>Determines whether or not to retrieve the Id namually.</para>
        /// </summary>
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
        /// <para><c>Id</c> is the ID that is generated internally within the application. </para>
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "BusinessRuleIdentity", Justification = "This is required for logging")]
        public string Id
        {
            // When Id is empty, Name is set and automatic population is on, reading Id makes a WCF
            // call. If the server returns null or an empty Id, every later read calls again.
            get
            {
                if (automaticallyPopulate && string.IsNullOrEmpty(id) && (!string.IsNullOrEmpty(name)))
                {
                    Logger.LogMessage("BusinessRuleIdentity.Id - get Id via automaticallyPopulate");

                    // Initialize the channel factory for Core.
                    using (CoreServiceChannelFactory<Interfaces.Services.IServerService> coreServicesChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        // Create the Service Proxy with the newly defined Channel Factory.
                        Interfaces.Services.IServerService channelInstance = coreServicesChannelFactory.CreateChannel();

                        // The identity passes itself, so the server can resolve the Id from the
                        // Name and the other fields.
                        BusinessRuleIdentity businessRuleIdentity = channelInstance.GetBusinessRuleIdentity(GlobalSettings.SystemSessionId, this);
                        if (businessRuleIdentity != null)
                        {
                            id = businessRuleIdentity.Id;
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
        /// <para><c>Name</c> is the businessrule name that is visible to the user on the Agility Advantage Interface. </para>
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
        /// <para><c>Version</c> is the businessrule Version that is maintained in the application.</para> 
        /// </summary>
        [DataMember]
        public double Version
        {

            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        [DataMember]
        public string ProcessId
        {
            get
            {
                return processId;
            }
            set
            {
                processId = value;
            }
        }

        #endregion

        #region Public Method
        /// <summary>
        /// Gets the business rule identity string.
        /// </summary>
        /// <returns>Business rule identity as string.</returns>
        public override string ToString()
        {
            // This uses the id field, not the Id property, so formatting never triggers the server
            // lookup.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}, ProcessId:{3}, AutomaticallyPopulate:{4}", id, Name, Version, ProcessId, AutomaticallyPopulate);
        }
        #endregion

        #region Private Method
        /// <summary>
        /// This initializes variables.
        /// </summary>
        private void Initialize()
        {
            id = string.Empty;
            name = string.Empty;
            automaticallyPopulate = true;
        }

        /// <summary>
        /// Method automatically invoked when de-serializing the object.
        /// </summary>
        /// <param name="context">Streaming Context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Method automatically invoked when serializing the object.
        /// </summary>
        /// <param name="context">Streaming Context.</param>
        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
            // If it's going through WCF, then it's assumed that the id field is valid on the server.
            automaticallyPopulate = false;
        }
        #endregion
    }
}
