/*
 * Records one version of a test suite: the suite identity plus the last modification time and the
 * resource that made it. Only the constructor sets defaults.
 */
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract()]
    public class TestSuiteVersion
    {
        #region TestSuiteVersion

        public TestSuiteVersion()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the specified new TestSuiteVersion.
        /// </summary>
        private void Initialize()
        {
            TestSuiteIdentity = new TestSuiteIdentity();
            // DateTime.Now stamps local time at construction, so a new version reads as modified
            // now until a caller sets the real value.
            LastModifiedDate = DateTime.Now;
            LastModifiedBy = new ResourceIdentity();
        }

        #endregion

        #region Properties

        [DataMember()]
        public TestSuiteIdentity TestSuiteIdentity { get; set; }

        [DataMember()]
        public DateTime LastModifiedDate { get; set; }

        [DataMember()]
        public ResourceIdentity LastModifiedBy { get; set; }

        #endregion
    }
}
