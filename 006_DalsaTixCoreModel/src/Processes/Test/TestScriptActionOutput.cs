/*
 * Pairs a script step identity with that step's test result. Both are created in the constructor,
 * so a new output reports a NotStarted status for an empty step Id.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestScriptActionOutput
    {
        #region Constructors

        public TestScriptActionOutput()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public ScriptStepIdentity ScriptStepIdentity { get; set; }

        [DataMember]
        public TestResult TestResult { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            ScriptStepIdentity = new ScriptStepIdentity();
            TestResult = new TestResult();
        }

        #endregion

    }

}
