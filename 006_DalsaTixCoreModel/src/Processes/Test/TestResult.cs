/*
 * Outcome of a test step, as a status and error text; a new result reads NotStarted with an empty,
 * non-null ErrorText.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestResult
    {
        #region Constructors

        public TestResult()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public ProcessTestResultStatus Status { get; set; }

        [DataMember]
        public string ErrorText { get; set; }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            ErrorText = String.Empty;
            Status = ProcessTestResultStatus.NotStarted;
        }

    }

    #endregion

}
