/*
 * Input for creating a new scan job. It carries folder, document type and classification-group
 * ids, a case reference, a process type, identity and initialization, and separate runtime field
 * collections for the document and the folder. Initialize runs on construction and before
 * deserialization. It nulls the strings, selects BusinessProcess and creates both field
 * collections empty, leaving ProcessIdentity and ProcessInitialization null.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DordalixScanCreateNewJobInputs
    {
        #region C'tor(s)

        public DordalixScanCreateNewJobInputs()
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

        [DataMember]
        public string CaseReference { get; set; }

        [DataMember]
        public ProcessType ProcessType { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public ProcessInitialization ProcessInitialization { get; set; }

        [DataMember]
        public RuntimeFieldCollection DocumentFields { get; set; }

        [DataMember]
        public RuntimeFieldCollection FolderFields { get; set; }

        #endregion

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
            FolderTypeId = null;
            DocumentTypeId = null;
            ClassificationGroupId = null;
            CaseReference = null;
            // BusinessProcess becomes the default for any request whose payload omits ProcessType,
            // rather than the enum's zero value.
            ProcessType = ProcessType.BusinessProcess;
            // Both collections are created empty so that code adding or reading fields never meets
            // null. A payload that carries them replaces these instances.
            DocumentFields = new RuntimeFieldCollection();
            FolderFields = new RuntimeFieldCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
