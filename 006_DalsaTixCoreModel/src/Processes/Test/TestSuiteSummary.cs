/*
 * Summarizes a test suite: its identity, when and by whom it was last modified, and who holds its
 * lock. Defaults come only from the constructor.
 */
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract()]
    public class TestSuiteSummary
    {
        #region TestSuiteSummary

        public TestSuiteSummary()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the specified new TestSuiteSummary.
        /// </summary>
        private void Initialize()
        {
            TestSuiteIdentity = new TestSuiteIdentity();
            // DateTime.Now gives local time at construction, not UTC, so comparing it with UTC
            // timestamps needs a conversion.
            LastModifiedByDate = DateTime.Now;
            LastModifiedByUser = new ResourceIdentity();
            // Starts as a new ResourceIdentity rather than null, so code can read a freshly built
            // summary's lock owner without a null check.
            LockedBy = new ResourceIdentity();
        }

        #endregion

        #region Properties

        [DataMember()]
        public TestSuiteIdentity TestSuiteIdentity { get; set; }

        [DataMember()]
        public DateTime LastModifiedByDate { get; set; }

        [DataMember()]
        public ResourceIdentity LastModifiedByUser { get; set; }

        [DataMember()]
        public ResourceIdentity LockedBy { get; set; }

        #endregion
    }
}
