/*
 * Describes a server by id, name and category, and fills in a missing id from the core server
 * service the first time Id is read while only the name is known. That lookup depends on a flag
 * that is not a data member. The constructor and deserialization set it to true through
 * Initialize. Serialization switches it off before members are read, so writing the object out
 * never triggers a service call.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Factories;

    /// <summary>
    ///     Identifies a server.
    /// </summary>
    [DataContract]
    public class ServerIdentity
    {
        private string id;
        private string name;
        private bool automaticallyPopulate;
        private CategoryIdentity categoryIdentity;

        public ServerIdentity()
        {
            this.Initialize();
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
    MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ServerIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The lookup runs only while the flag is on, the id is null or empty and a name is
                // present. For example, a new instance with Name set and no Id calls the service
                // on its first read, stores the returned id, and returns it directly on later
                // reads. If the service returns null, the id stays empty and every read calls the
                // service again.
                if (this.automaticallyPopulate && string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(this.name))
                {
                    Logger.LogMessage("ServerIdentity.Id - get Id via automaticallyPopulate", LogCategory.Debug);

                    // populate the id property from the server service
                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var identity =
                            factory.CreateChannel().GetServerIdentity(
                                GlobalSettings.SystemSessionId, this);
                        if (identity != null)
                        {
                            this.Id = identity.Id;
                        }
                    }
                }

                return this.id;

            }

            set
            {
                this.id = value;
            }
        }

        public bool AutomaticallyPopulate
        {
            get
            {
                return this.automaticallyPopulate;
            }

            set
            {
                this.automaticallyPopulate = value;
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }

            set
            {
                this.categoryIdentity = value;
            }
        }

        /// <summary>
        /// Holds the defaults shared by the constructor and OnDeserializing; id and name start as
        /// empty strings rather than null, and automatic population starts enabled.
        /// </summary>
        private void Initialize()
        {
            this.id = string.Empty;
            this.name = string.Empty;
            this.automaticallyPopulate = true;
        }

        /// <summary>
        /// The data contract serializer does not run the constructor, so this restores the
        /// defaults, and every deserialized copy starts with automatic population enabled.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Runs before the serializer reads Id, so the stored id is written without contacting
            // the service. The flag stays false on this instance afterwards, which turns off
            // automatic population for its later Id reads as well.
            this.automaticallyPopulate = false;
        }
    }
}
