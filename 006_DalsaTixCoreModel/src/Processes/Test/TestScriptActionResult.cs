/*
 * Combines a process viewer data object with the output of one script action. The constructor
 * creates both, so neither starts as null.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestScriptActionResult
    {
        #region Constructors

        public TestScriptActionResult()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public ProcessViewerData ProcessViewerData { get; set; }

        [DataMember]
        public TestScriptActionOutput TestScriptActionOutput { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            ProcessViewerData = new ProcessViewerData();
            TestScriptActionOutput = new TestScriptActionOutput();
        }

        #endregion

    }

}
