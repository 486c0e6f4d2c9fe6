/*
 * Carries the settings for running a job under test or debug and derives from them which mode
 * applies: test mode from the test inputs' script action, debug mode from DebugOption.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Processes.Debug;
using ActionType = DalsaTix.Core.Model.Enumerations.TestActionType;


namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobTestDebugInput
    {
        public JobTestDebugInput()
        {
            // These defaults leave IsDebugMode false and give NextBreakpoints an empty collection,
            // so breakpoints can be added without a null check.
            this.DebugOption = DebugOption.None;
            this.NextBreakpoints = new JobBreakpointCollection();
            this.ProcessDebugInfo = new ProcessDebugInfo();
        }

        [DataMember]
        public DebugOption DebugOption { get; set; }

        [DataMember]
        public JobActivityIdentity DebugNode { get; set; }

        [DataMember]
        public TestInputs TestInputs { get; set; }

        [DataMember]
        public JobBreakpointCollection NextBreakpoints { get; set; }

        [DataMember]
        public TestActivityConfigurationCollection TestActivityConfigurations { get; set; }

        [DataMember]
        public ProcessDebugInfo ProcessDebugInfo { get; set; }

        #region Properties
        /// <summary>
        /// Gets whether running in Test Mode
        /// </summary>
        public bool IsTestMode
        {
            get
            {
                // A null TestInputs means test mode is off; otherwise any script action type other
                // than None turns it on.
                return TestInputs != null && TestInputs.ScriptAction.ActionType != ActionType.None;
            }
        }

        /// <summary>
        /// Gets whether running in Debug Mode
        /// </summary>
        public bool IsDebugMode
        {
            get
            {
                // Only DebugOption counts here; DebugNode and NextBreakpoints do not affect the
                // result.
                return this.DebugOption != DebugOption.None;
            }
        }
        #endregion Properties
    }
}
