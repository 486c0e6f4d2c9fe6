/*
 * Carries the flags for saving a process: release, warning handling, import and integration-server
 * mode, capture and quick-workflow solution association, and recent items. It also holds two
 * string lists. All flags start false.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class SaveProcessOptions
    {
        public SaveProcessOptions()
        {
            Initialize();
        }

        [DataMember]
        public bool Release { get; set; }

        [DataMember]
        public bool IgnoreSaveWarnings { get; set; }

        [DataMember]
        public bool CheckIfServerVariable { get; set; }

        /// <summary>
        /// Not created by Initialize, so this stays null unless a caller or payload supplies it.
        /// </summary>
        [DataMember]
        public StringCollection ClashingVariables { get; set; }

        [DataMember]
        public bool IsImport { get; set; }

        [DataMember]
        public bool IsIntegrationServerMode { get; set; }

        [DataMember]
        public StringCollection ValidationErrorsFromIntegrationServer { get; set; }

        [DataMember]
        public bool RemoveCaptureSolutionAssociation { get; set; }

        [DataMember]
        public bool IsCaptureSolutionPublish { get; set; }

        [DataMember]
        public bool RemoveQuickWorkflowSolutionAssociation { get; set; }

        [DataMember]
        public bool IsQuickWorkflowSolutionPublish { get; set; }

        [DataMember]
        public bool AddToRecentItems { get; set; }

        /// <summary>
        /// Creates only ValidationErrorsFromIntegrationServer empty. The constructor and the
        /// deserialization callback both call this, so that list is present in either case.
        /// </summary>
        private void Initialize()
        {
            ValidationErrorsFromIntegrationServer = new StringCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
