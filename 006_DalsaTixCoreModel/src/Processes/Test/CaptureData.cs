/*
 * Holds the actual result captured for a test case: document and folder identities, an asset
 * collection and a variable id string. The constructor gives the three reference members empty
 * instances and leaves VarId null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Processes.Test
{
    /// <summary>
    /// Represents a data container for actual result of a test case.
    /// </summary>
    [DataContract]
    public class CaptureData
    {
        public CaptureData()
        {
            Initialize();
        }
        #region Public Properties
        [DataMember]
        public DocumentIdentity DocumentIdentity { get; set; }
        [DataMember]
        public FolderIdentity FolderIdentity { get; set; }
        [DataMember]
        public AssetCollection Assets { get; set; }
        [DataMember]
        public string VarId { get; set; }
        #endregion
        #region Private Methods
        /// <summary>
        /// This runs only from the constructor. With no deserializing hook, a data contract
        /// deserialized instance gets none of these defaults, so members missing from the data stay
        /// null.
        /// </summary>
        private void Initialize()
        {
            DocumentIdentity = new DocumentIdentity();
            FolderIdentity = new FolderIdentity();
            Assets = new AssetCollection();
        }
        #endregion
    }
}
