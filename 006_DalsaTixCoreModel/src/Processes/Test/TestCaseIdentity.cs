/*
 * Data-contract identity of a test case: an Id and a Name, both starting as empty strings.
 * TestCase, TestActivityConfiguration, TestCaseSummary and TestInputs each embed one.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Model.Processes.Test
{
    #region TestCaseIdentity

    [DataContract]
    public class TestCaseIdentity
    {

        #region Constructors
        public TestCaseIdentity()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            Id = String.Empty;
            Name = String.Empty;
        }
        #endregion

    }
    #endregion

}
