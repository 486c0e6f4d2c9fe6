/*
 * Identifies an event definition by id and name, and can fill in a missing id lazily from the core
 * business event service. When automatic population is on, the id is empty and a name is set,
 * reading Id opens a service channel, asks for the matching identity and caches the returned id.
 * AutomaticallyPopulate is not a data member, so it is never transmitted. Serializing turns it
 * off, and deserializing turns it back on for the received copy.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for EventDefinitionIdentity.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class EventDefinitionIdentity
    {
        public EventDefinitionIdentity()
        {
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The EventDefinitionInstanceIdentifier.</value>
        [System.Runtime.Serialization.DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "EventDefinitionIdentity", Justification = "This is required for logging")]
        public string Id
        {
            // Without a lookup the getter returns the stored id as it is. That can be null,
            // because this class's id field has no initializer.
            get
            {
                // See if we need to automatically get the Id
                if (automaticallyPopulate &&
                    string.IsNullOrEmpty(id) &&
                    !string.IsNullOrEmpty(name))
                {
                    Logger.LogMessage("EventDefinitionIdentity.Id - get Id via automaticallyPopulate", LogCategory.Trace);

                    // Communicate with core
                    using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                    {
                        var coreEventDefinitionService = serviceChannelFactory.CreateChannel();
                        // Sends this whole identity, including its name, as the query along with
                        // the shared system session id.
                        var result = coreEventDefinitionService.GetEventDefinitionIdentity(GlobalSettings.SystemSessionId, this);

                        // A null result leaves id empty. The next read then tries the service
                        // again for as long as automatic population stays on.
                        if (result != null)
                        {
                            id = result.Id;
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
        private string id;

        [System.Runtime.Serialization.DataMember()]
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
        private string name;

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
        /// The initializer runs only for instances built by a constructor. The data contract
        /// serializer skips it, which is why OnDeserializing resets the flag.
        /// </summary>
        private bool automaticallyPopulate = true;

        public override string ToString()
        {
            // Reads the id field rather than the Id property, so formatting never triggers a
            // service call.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, Name, AutomaticallyPopulate);
        }

        void Initialize()
        {
            automaticallyPopulate = true;
        }

        /// <summary>
        /// Runs before the data members are filled in, so a received copy may look up its id again
        /// once it has a name and no id.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Clears the flag before writing and never restores it. After being serialized, this
        /// instance no longer looks up its id on read.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            automaticallyPopulate = false;
        }
    }
}
