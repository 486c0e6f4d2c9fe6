/*
 * Groups a process identity with collections of roles, process notes, test cases and export
 * connector mappings, all created up front by Initialize.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Processes.Test;

namespace DalsaTix.Core.Model.Processes
{
    public class ProcessRollbackLogData
    {
        #region Constructors

        public ProcessRollbackLogData()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region public properties

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public RoleCollection Roles { get; set; }

        [DataMember]
        public ProcessNoteCollection ProcessNotes { get; set; }

        [DataMember]
        public TestCaseCollection TestCases { get; set; }

        [DataMember]
        public ExportConnectorMappingCollection ExportConnectorMappings { get; set; }

        #endregion public properties

        #region Private methods
        /// <summary>
        /// Called from the constructor and from OnDeserializing, so all five members exist before
        /// any value is assigned, and callers can add to the collections without null checks unless
        /// a member is later set to null.
        /// </summary>
        private void Initialize()
        {
            this.ProcessIdentity = new ProcessIdentity();
            this.Roles = new RoleCollection();
            this.ProcessNotes = new ProcessNoteCollection();
            this.TestCases = new TestCaseCollection();
            this.ExportConnectorMappings = new ExportConnectorMappingCollection();
        }
        #endregion Private methods
        #region item serialization methods

        /// <summary>
        /// Restores the constructor's defaults for deserialized instances.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods

    }
}
