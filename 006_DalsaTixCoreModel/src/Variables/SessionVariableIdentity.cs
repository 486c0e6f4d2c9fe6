using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Defines a session variable id - a wrapper for session variable id/name
    /// </summary>
    [DataContract]
    public class SessionVariableIdentity
    {
        private string id;
        private string name;
        private bool automaticallyPopulate;

        /// <summary>
        /// Creates a new SessionVariableId
        /// </summary>
        public SessionVariableIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Gets/Sets the name of the session variable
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
        /// Gets/Sets the id of the session variable - internally, this is used for searching and is a unique id of the session variable
        /// by definition on the server.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate",
            Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SessionVariableIdentity",
            Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The lookup runs only when the id is empty and a name is known. It is repeated on
                // every read until an id is stored.
                if (automaticallyPopulate && string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name))
                {
                    Logger.LogMessage("SessionVariableIdentity.Id - get Id via automaticallyPopulate", LogCategory.Trace);

                    using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        SessionVariableIdentity identity = channelFactory.CreateChannel().GetSessionVariableIdentity(GlobalSettings.SystemSessionId, this);
                        // A null reply leaves id empty, so the next read calls the server again.
                        if (identity != null)
                            Id = identity.Id;
                    }
                }

                return id;
            }
            set { id = value; }
        }

        /// <summary>
        /// A value indicating whether to automatically populate the id at the server side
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
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
        public override string ToString()
        {
            // Reads the field rather than Id so that formatting never makes a server call.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, this.Name, this.AutomaticallyPopulate);
        }

        private void Initialize()
        {
            Id = BinaryConverter.GenerateGuid();
            id = string.Empty;
            name = string.Empty;
            automaticallyPopulate = true;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not run the constructor, so this sets defaults that incoming
            // data members then overwrite. A deserialized copy starts with automaticallyPopulate
            // true.
            Initialize();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Runs just before this instance is written out and clears the flag on the sender's
            // own object, so any later Id read here also makes no server lookup. The flag is not a
            // data member, so its value does not travel.
            automaticallyPopulate = false;
        }
    }
}
