/*
 * Data contract describing a process by its identity, a description, and metadata for its nodes.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Nodes;

    [DataContract]
    public class ProcessMetadata
    {
        #region Constructors

        public ProcessMetadata()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public string ProcessDescription { get; set; }

        [DataMember]
        public NodeMetadataCollection Nodes { get; set; }

        #endregion Public properties

        #region Private methods

        /// <summary>
        /// Runs only from the constructor, since this class has no OnDeserializing hook; a
        /// deserialized instance whose payload omits ProcessIdentity or Nodes therefore has them
        /// null, unlike a constructed one.
        /// </summary>
        private void Initialize()
        {
            this.ProcessIdentity = new ProcessIdentity();
            this.Nodes = new NodeMetadataCollection();
        }

        #endregion Private methods
    }
}
