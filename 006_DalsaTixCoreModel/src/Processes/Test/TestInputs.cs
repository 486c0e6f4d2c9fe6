/*
 * Bundles what one script action call needs: the step and job identities, the test's
 * initialization data, the action itself, the test case identity, and a dictionary from integer
 * keys to owner id strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestInputs
    {
        #region Constructors

        public TestInputs()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public ScriptStepIdentity ScriptStepIdentity { get; set; }

        [DataMember]
        public JobIdentity CurrentJobIdentity { get; set; }

        [DataMember]
        public TestInitData TestInitData { get; set; }

        /// <summary>
        /// Represents single script action from a test scipt to be called 
        /// </summary>
        [DataMember]
        public ScriptAction ScriptAction { get; set; }

        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }

        [DataMember]
        public Dictionary<Int32, String> OwnerIdDictionary { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates every member, including an empty dictionary, so that none of them starts as
        /// null.
        /// </summary>
        private void Initialize()
        {
            ScriptAction = new ScriptAction();
            TestInitData = new TestInitData();
            CurrentJobIdentity = new JobIdentity();
            ScriptStepIdentity = new ScriptStepIdentity();
            TestCaseIdentity = new TestCaseIdentity();
            OwnerIdDictionary = new Dictionary<int, string>();
        }

        #endregion
    }
}
