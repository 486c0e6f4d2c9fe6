/*
 * Carries the session id, asset id and export zip file name for one capture solution export. The
 * constructor and the deserializing hook both call Initialize, which sets nothing, so all three
 * strings start out null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Capture solution information for export</summary>
    [DataContract]
    public class CaptureSolutionExportInfo
    {
        /// <summary>Default constructor.</summary>
        public CaptureSolutionExportInfo()
        {
            Initialize();
        }

        #region public

        /// <summary>Session information</summary>
        [DataMember]
        public string SessionId { get; set; }

        /// <summary>Asset Id</summary>
        [DataMember]
        public string AssetId { get; set; }

        /// <summary>File name of export zip</summary>
        [DataMember]
        public string FileName { get; set; }

        #endregion

        #region private

        private void Initialize()
        {
        }

        /// <summary>
        /// The serializer does not call the constructor, so this hook runs Initialize before
        /// members are read; a default added there applies to new and deserialized objects alike.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
