/*
 * Holds an import job: a WorkerTask, a direct-mode flag with its configuration, and a list of
 * ImportInfoInterior entries. Each ImportInfoInterior describes one message source: correlation
 * bytes, a message id, a message connector id and password, a source type and settings,
 * destination mappings and an open-retry count. The two collection types are plain List<T>
 * subclasses with no added members.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    [DataContract]
    public class ImportInfo
    {
        public ImportInfo()
        {
        }

        #region Properties

        [DataMember]
        public bool DirectModeWorker { get; set; }

        /// <summary>
        /// Without [DataMember], DirectModeConfiguration is not part of the data contract, while
        /// the DirectModeWorker flag is.
        /// </summary>
        public DirectModeConfiguration DirectModeConfiguration { get; set; }

        [DataMember]
        public WorkerTask WorkerTask { get; set; }

        [DataMember]
        public ImportInfoInteriorCollection ImportInfoInteriorCollection
        {
            get { return importInfoInteriorCollection; }
            set { importInfoInteriorCollection = value; }
        }

        /// <summary>
        /// Initialised to an empty list, so the property is non-null on a newly constructed object;
        /// the setter can still replace it with null.
        /// </summary>
        private ImportInfoInteriorCollection importInfoInteriorCollection = new ImportInfoInteriorCollection();

        #endregion
    }

    public class ImportInfoCollection : List<ImportInfo>
    {
    }

    [DataContract]
    public class ImportInfoInterior
    {
        public ImportInfoInterior()
        {
        }
        #region Fields

        private byte[] correlation;
        /// <summary>
        /// Starts as an empty string rather than null. MessageId also lacks [DataMember], so
        /// data-contract serialization does not carry it.
        /// </summary>
        private string messageId = string.Empty;
        private string messageConnectorId;
        private ImportDestinationMappings importDestinationMappings;
        private ImportSourceSettings importSourceSettings;
        private short importSourceType;
        private string messageConnectorPassword;
        /// <summary>
        /// The value is stored as given; nothing in this type counts retries or bounds the value.
        /// </summary>
        private int openRetries;

        #endregion

        #region Properties

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Need to return byte[] for this property")]
        public byte[] Correlation
        {
            // Returns the stored array itself, so a caller that changes its bytes changes this
            // entry's correlation.
            get { return correlation; }
            set { correlation = value; }
        }

        public string MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        [DataMember]
        public string MessageConnectorId
        {
            get { return messageConnectorId; }
            set { messageConnectorId = value; }
        }

        [DataMember]
        public ImportDestinationMappings ImportDestinationMappings
        {
            get { return importDestinationMappings; }
            set { importDestinationMappings = value; }
        }

        [DataMember]
        public ImportSourceSettings ImportSourceSettings
        {
            get { return importSourceSettings; }
            set { importSourceSettings = value; }
        }

        [DataMember]
        public short ImportSourceType
        {
            get { return importSourceType; }
            set { importSourceType = value; }
        }

        [DataMember]
        public int OpenRetries
        {
            get { return openRetries; }
            set { openRetries = value; }
        }

        [DataMember]
        public string MessageConnectorPassword
        {
            get { return messageConnectorPassword; }
            set { messageConnectorPassword = value; }
        }

        #endregion
    }

    public class ImportInfoInteriorCollection : List<ImportInfoInterior>
    {
    }
}
