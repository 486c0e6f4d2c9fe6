/*
 * Holds the result of invoking a test plan together with the identity of the test plan process.
 * The constructor sets both members to new empty instances. With no deserializing hook, these
 * defaults apply only to constructed objects.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes.Test
{
    /// <summary>
    /// Represents an output of a Test Plan Invoke command.
    /// </summary>
    [DataContract]
    public class TestSuiteOutput
    {
        public TestSuiteOutput()
        {
            Initialize();
        }

        #region Public Properties
        [DataMember]
        public ProcessIdentity TestPlanProcessIdentity { get; set; }
        [DataMember]
        public TestResult TestPlanResult { get; set; }

        #endregion

        #region Private Methods
        private void Initialize()
        {
            TestPlanProcessIdentity = new ProcessIdentity();
            TestPlanResult = new TestResult();
        }
        #endregion
    }
}
