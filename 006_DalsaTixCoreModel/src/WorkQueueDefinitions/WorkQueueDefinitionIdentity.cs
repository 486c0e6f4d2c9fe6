using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    /// <summary>
    /// Peers match on the wire name WorkQueueId, not the class name.
    /// </summary>
    [DataContract(Name = "WorkQueueId", Namespace = CoreNamespace.CoreDataContractNamespace)]
    public class WorkQueueDefinitionIdentity
    {
        private string id;

        private string name;

        private DateTime lastModifiedOn;

        private bool automaticallyPopulate;

        public WorkQueueDefinitionIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Id
        /// </summary>
        /// <remarks>
        /// non-serialised property, always serailised as "rdId" by the XslSerializer class
        /// </remarks>
        [DataMember(Name = "Id", Order = 1, EmitDefaultValue = false)]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
        MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "WorkQueueDefinitionIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The service is called only when auto-populate is on, no id is held yet, and
                // there is a name to look it up by. Otherwise the stored id, possibly the empty
                // string, is returned as is.
                if (this.automaticallyPopulate && string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(this.name))
                {
                    Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "WorkQueueDefinitionIdentity.Id - get Id via automaticallyPopulate"), LogCategory.Information);
                    // Each pass opens a channel factory and disposes it at the end of the block.
                    // Only a non-null result with a non-empty id stops later reads from calling
                    // the service again.
                    using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
                    {
                        IWorkQueueDefinitionService service = factory.CreateChannel();

                        // This instance, carrying its name, is sent under the system session id.
                        WorkQueueDefinitionIdentity workQueueDefinitionIdentity = service.GetWorkQueueDefinitionId(GlobalSettings.SystemSessionId, this);

                        if (workQueueDefinitionIdentity != null)
                        {
                            // Reading the returned instance's Id runs this same getter on it, and
                            // it too has auto-populate on after deserialization.
                            this.Id = workQueueDefinitionIdentity.Id;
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

        /// <summary>
        /// AutomaticallyPopulate
        /// </summary>
        /// <remarks>
        /// non-serialised property, so the AutomaticallyPopulate property is NOT serailised
        /// </remarks>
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

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, EmitDefaultValue = false)]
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

        /// <summary>
        /// LastModifiedOn
        /// </summary>
        [DataMember(Name = "LastModifiedOn", Order = 3, EmitDefaultValue = false)]
        public DateTime LastModifiedOn
        {
            get
            {
                return this.lastModifiedOn;
            }

            set
            {
                this.lastModifiedOn = value;
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // Do not localise the text as this is for tracing/debugging only
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}, LastModifiedOn:{3}", 
                this.id, this.Name, this.AutomaticallyPopulate, this.LastModifiedOn);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // Empty rather than null so the IsNullOrEmpty checks and ToString treat "no id" the
            // same way.
            this.id = string.Empty;
            this.name = string.Empty;
            // New and deserialized instances start with auto-populate on. It is not a data member,
            // so it never travels over the wire. Serializing an instance switches it off on that
            // instance from then on.
            this.automaticallyPopulate = true;
        }

        /// <summary>
        /// Executes before the object is deserialized.
        /// </summary>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // initialise values
            this.Initialize();
        }

        /// <summary>
        /// Executes before the object is serialized.
        /// </summary>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Set AutomaticallyPopulate to false so the AutomaticallyPopulate is NOT serailised
            // This is useful for scenarios where you don't don't want the server or client to automatically pick the new record ID (DFAP-1579)
            this.automaticallyPopulate = false;
        }
    }
}
