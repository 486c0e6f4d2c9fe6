/*
 * Reports binary mappings for a batch and whether the batch is completed, as a WCF message
 * contract that is also a data contract. All three members are message headers and there is no
 * body member. BinaryMappings starts as an empty collection on construction and before
 * deserialization.
 */
namespace DalsaTix.Core.Model.LinkedServers
{
    #region Using Directives

    using System.Runtime.Serialization;
    using System.ServiceModel;

    #endregion

    [MessageContract]
    [DataContract]
    public class TransferBinaryInfo
    {
        #region Constructors

        public TransferBinaryInfo()
        {
            Initialize();
        }

        #endregion
        #region Methods and Properties

        [MessageHeader]
        [DataMember]
        public BinaryMappingCollection BinaryMappings { get; set; }

        [MessageHeader]
        [DataMember]
        public string BatchId { get; set; }

        [MessageHeader]
        [DataMember]
        public bool Completed { get; set; }

        private void Initialize()
        {
            BinaryMappings = new BinaryMappingCollection();
        }

        /// <summary>
        /// Deserialization skips the constructor, so this hook creates the empty BinaryMappings
        /// collection that the payload then fills or replaces.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion


    }
}
