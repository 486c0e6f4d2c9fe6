using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Delete Artefact options like remove capture solution association, removing previous versions.</summary>
    [DataContract]
    public class DeleteArtefactOptions
    {
        /// <summary>Default constructor.</summary>
        public DeleteArtefactOptions()
        {
            // All three options default to false, so an options object with nothing set requests
            // none of them.
            Initialize();
        }

        #region public

        /// <summary>Removes Capture Solution association</summary>
        [DataMember]
        public bool RemoveCaptureSolutionAssociation { get; set; }

        /// <summary>Deletes all previous version of the document classification, document extraction or project</summary>
        [DataMember]
        public bool DeletePreviousVersions { get; set; }

        /// <summary>Removes quick Starter Solution association</summary>
        [DataMember]
        public bool RemoveQuickWorkflowSolutionAssociation { get; set; }

        #endregion

        #region private

        private void Initialize()
        {
            RemoveCaptureSolutionAssociation = false;
            DeletePreviousVersions = false;
            RemoveQuickWorkflowSolutionAssociation = false;
        }

        /// <summary>
        /// This runs before deserialized values are applied, so flags absent from the payload read
        /// as false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    /// <summary>Save Artefact options like remove capture solution association, save with status.</summary>
    [DataContract]
    public class SaveArtefactOptions
    {
        /// <summary>Default constructor.</summary>
        public SaveArtefactOptions()
        {
            // Every flag defaults to false, as in the delete options above.
            Initialize();
        }

        #region public

        /// <summary>Removes Capture Solution association</summary>
        [DataMember]
        public bool RemoveCaptureSolutionAssociation { get; set; }

        /// <summary>Specifies the status to be set after saving</summary>
        [DataMember]
        public short Status { get; set; }

        /// <summary>Release classification grouops in DC project before save</summary>
        [DataMember]
        public bool ReleaseAssociatedClassificationGroups { get; set; }

        /// <summary>This field is used mainly by publish methods, to let publish validation to know this more precisely</summary>
        [DataMember]
        public bool IsCapturePublish { get; set; }

        #endregion

        #region private

        /// <summary>
        /// Status is not set here and keeps the short default, zero.
        /// </summary>
        private void Initialize()
        {
            RemoveCaptureSolutionAssociation = false;
            ReleaseAssociatedClassificationGroups = false;
            IsCapturePublish = false;
        }

        /// <summary>
        /// Defaults are restored before reading; flags absent from the payload read as false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
