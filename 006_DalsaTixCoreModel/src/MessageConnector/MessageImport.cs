using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common;
using System.Security.Cryptography;

namespace DalsaTix.Core.Model.MessageConnector
{
    /// <summary>
    /// Only members marked DataMemberAttribute are serialized; SetWorkerThreadTimeoutCallback is
    /// not marked, so it is null after deserialization.
    /// </summary>
    [DataContractAttribute]
    public class MessageImport
    {
        #region fields
        /// <summary>
        /// The collection starts out empty, so a new instance never returns null before the setter
        /// runs.
        /// </summary>
        private MessageImportInteriorCollection messageImportInteriorCollection = new MessageImportInteriorCollection();
        #endregion

        #region properties

        /// <summary>
        /// if true, Front Office is using "Direct Mode" and will handle Import destination fields natively.
        /// </summary>
        /// <value>
        /// The value of DirectModeWorker.
        /// </value>
        [DataMemberAttribute]
        public bool DirectModeWorker { get; set; }

        /// <summary>
        /// Allows the WorkerThread to set its own thread timeout value.
        /// </summary>
        public Action<int> SetWorkerThreadTimeoutCallback { get; set; }

        /// <summary>
        /// The setter takes any value, including null, and serialization uses this setter, so
        /// callers should not assume the collection is non-null.
        /// </summary>
        [DataMemberAttribute]
        public MessageImportInteriorCollection MessageImportInteriorCollection
        {
            get { return messageImportInteriorCollection; }
            set { messageImportInteriorCollection = value; }
        }

        #endregion
    }
    /// <summary>
    /// An interior name value collection object.
    /// </summary>
    [DataContractAttribute]
    public class MessageImportInterior
    {
        #region persistent properties

        /// <summary>
        /// Gets or sets the Correlation property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of Correlation.
        /// </value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required byte[]")]
        [DataMemberAttribute]
        public byte[] Correlation { get; set; }

        /// <summary>
        /// Gets or sets the Message ID property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of Message ID.
        /// </value>
        [DataMemberAttribute]
        public string MessageId { get; set; }

        /// <summary>
        /// Gets or sets the Open Retries property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of Open Retries.
        /// </value>
        [DataMemberAttribute]
        public int OpenRetries { get; set; }

        /// <summary>
        /// Gets or sets the Message Connector ID property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of the Message Connector ID. A UUID.
        /// </value>
        [DataMemberAttribute]
        public string MessageConnectorId { get; set; }

        /// <summary>
        /// Gets or sets the ImportDestinationMappings property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of the ImportDestinationMapping object references.
        /// </value>
        [DataMemberAttribute]
        public DalsaTix.Core.Model.Capture.Import.ImportDestinationMappings ImportDestinationMappings { get; set; }

        /// <summary>
        /// Gets or sets the ImportSourceSettings property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of ImportSourceSettings used to for configured specific settings for the import source types.
        /// </value>
        [DataMemberAttribute]
        public DalsaTix.Core.Model.Capture.Import.ImportSourceSettings ImportSourceSettings { get; set; }

        /// <summary>
        /// The Import Source Type that the associated message Type supports.
        /// </summary>
        [DataMemberAttribute]
        public short ImportSourceType { get; set; }

        /// <summary>
        /// Gets or sets the MessageConnectorPassword property for this <see cref="MessageImportInterior"/>.
        /// </summary>
        /// <value>
        /// The value of Message Connector password.
        /// </value>
        [DataMemberAttribute]
        public string MessageConnectorPassword { get; set; }

        #endregion

    }
    /// <summary>
    /// No item type name is given, so serialized element names come from the
    /// CollectionDataContractAttribute defaults.
    /// </summary>
    [CollectionDataContractAttribute]
    public class MessageImportInteriorCollection : BaseCollection<MessageImportInterior>
    {
    }
}
