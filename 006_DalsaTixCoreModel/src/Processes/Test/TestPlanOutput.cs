/*
 * Pairs a test case, and the test process that ran it, with that case's result as one output of a
 * test plan process.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes.Test
{
    /// <summary>
    /// Represents an output of a Test Plan process.
    /// </summary>
    [DataContract]
    public class TestPlanOutput
    {
        public TestPlanOutput()
        {
            Initialize();
        }

        #region Public Properties
        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }
        [DataMember]
        public TestResult TestCaseResult { get; set; }
        [DataMember]
        public ProcessIdentity TestProcessIdentity { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Every member gets an empty instance on construction. Nothing reruns this on data
        /// contract deserialization, so members missing from the data remain null.
        /// </summary>
        private void Initialize()
        {
            TestCaseResult = new TestResult();
            TestCaseIdentity = new TestCaseIdentity();
            TestProcessIdentity = new ProcessIdentity();
        }
        #endregion
    }
}
