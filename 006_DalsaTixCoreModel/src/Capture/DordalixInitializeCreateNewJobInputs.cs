/*
 * Input for initializing a new job, naming a folder type, a document type and a classification
 * group by string id. All three start null, both on construction and before deserialization, so an
 * id that is not supplied stays null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DordalixInitializeCreateNewJobInputs
    {
        #region C'tor(s)

        public DordalixInitializeCreateNewJobInputs()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public string FolderTypeId { get; set; }

        [DataMember]
        public string DocumentTypeId { get; set; }

        [DataMember]
        public string ClassificationGroupId { get; set; }

        #endregion

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
            // These assignments only restate the default value of a string. Through
            // OnDeserializing they still make the rule explicit: an id missing from the payload is
            // null, not empty.
            FolderTypeId = null;
            DocumentTypeId = null;
            ClassificationGroupId = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
