/*
 * Identifies a target definition by id and name, and can fill in a missing id lazily from the core
 * business event service. When automatic population is on, the id is empty and a name is set,
 * reading Id opens a channel, asks for the matching identity and caches the id it returns. The
 * automatic-population flag is not a data member. Serializing clears it, and deserializing re-runs
 * Initialize, which empties the id and switches lookup back on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Model.BusinessEvents
{
    /// <summary>
    /// Summary description for TargetDefinitionIdentity.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TargetDefinitionIdentity
    {
        public TargetDefinitionIdentity()
        {
            // Repeats the field initializers, so a constructed instance starts with an empty id
            // and with lookup enabled.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The TargetDefinitionInstanceIdentifier.</value>
        [System.Runtime.Serialization.DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TargetDefinitionIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // See if we need to automatically get the Id
                if (automaticallyPopulate &&
                    string.IsNullOrEmpty(id) &&
                    !string.IsNullOrEmpty(Name))
                {
                    Logger.LogMessage("TargetDefinitionIdentity.Id - get Id via automaticallyPopulate", LogCategory.Trace);

                    // Communicate with core
                    using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                    {
                        var coreEventDefinitionService = serviceChannelFactory.CreateChannel();
                        // Sends this identity itself, with its name, as the query under the shared
                        // system session id.
                        var result = coreEventDefinitionService.GetTargetDefinitionIdentity(GlobalSettings.SystemSessionId, this);

                        // A null result keeps id empty, so each later read retries the service
                        // while the flag is on.
                        if (result != null)
                        {
                            id = result.id;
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
        /// Starts empty rather than null, and Initialize restores that value before deserialized
        /// members are read in.
        /// </summary>
        private string id = string.Empty;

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
        private bool automaticallyPopulate = true;

        /// <summary>
        /// Gets or sets the Target Definition Name.
        /// </summary>
        /// <value>The Target Definition Name.</value>
        [System.Runtime.Serialization.DataMember()]
        public string Name
        {
            get;
            set;

        }

        public override string ToString()
        {
            // Uses the id field, not the Id property, so printing an identity never calls the
            // service.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, Name, AutomaticallyPopulate);
        }

        /// <summary>
        /// Shared by the constructor and OnDeserializing. Deserialization does not run constructors
        /// or field initializers.
        /// </summary>
        void Initialize()
        {
            id = string.Empty;
            automaticallyPopulate = true;
        }

        [System.Runtime.Serialization.OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        [System.Runtime.Serialization.OnSerializing]
        void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            // The flag is not restored afterwards, so an instance that has been serialized stops
            // looking up its id.
            automaticallyPopulate = false;
        }
    }
}
