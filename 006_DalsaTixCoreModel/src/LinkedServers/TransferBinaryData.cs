/*
 * Carries a block of binary content for a batch as a WCF message contract that is also a data
 * contract. Credentials, the batch ids and the offset collection travel as message headers, and
 * the stream is the message body. The constructor and the deserialization hook both start it with
 * an empty offset collection and blank credentials.
 */
namespace DalsaTix.Core.Model.LinkedServers
{
    #region Using Directives

    using System.IO;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    #endregion

    [MessageContract]
    [DataContract]
    public class TransferBinaryData
    {
        #region Constructors

        public TransferBinaryData()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [MessageHeader]
        [DataMember]
        public UserCredentials UserCredentials { get; set; }

        [MessageHeader]
        [DataMember]
        public string BatchId { get; set; }

        [MessageHeader]
        [DataMember]
        public BinaryOffsetCollection BinaryOffsets { get; set; }

        [MessageHeader]
        [DataMember]
        public string TransferBatchId { get; set; }

        /// <summary>
        /// With a Stream as the body, WCF streamed transfer allows no other body member, so any
        /// field added to this class must be a MessageHeader.
        /// </summary>
        [MessageBodyMember]
        [DataMember]
        public Stream BinaryData { get; set; }

        private void Initialize()
        {
            this.BinaryOffsets = new BinaryOffsetCollection();
            this.UserCredentials = new UserCredentials();
        }

        /// <summary>
        /// Runs before members are read, because deserialization skips the constructor;
        /// BinaryOffsets and UserCredentials are then non-null unless the payload itself nulls
        /// them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
