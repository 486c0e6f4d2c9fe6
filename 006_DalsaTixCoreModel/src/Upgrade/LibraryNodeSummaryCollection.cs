/*
 * Data-contract types for library node summaries: LibraryNodeSummary adds a ProcessSummary to
 * NodeSummary, and LibraryNodeSummaryCollection is the serializable collection of them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;


namespace DalsaTix.Core.Model.Upgrade
{
    [DataContract]
    public class LibraryNodeSummary : NodeSummary
    {
        #region Initialization

        public LibraryNodeSummary()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public ProcessSummary ProcessSummary
        {
            get;
            set;
        }

        #endregion

        #region Private methods

        private void Initialize()
        {
            ProcessSummary = new ProcessSummary();
        }
        /// <summary>
        /// DataContractSerializer does not run constructors, so this callback creates
        /// ProcessSummary before members are read. It therefore stays non-null when the payload
        /// omits it.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    [CollectionDataContract]
    public class LibraryNodeSummaryCollection : BaseCollection<LibraryNodeSummary>
    {
    }
}
