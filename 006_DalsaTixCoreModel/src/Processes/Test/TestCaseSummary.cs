/*
 * Lightweight summary of a test case, carrying only its identity, description and last-modified
 * date and user, without steps or configurations. Initialize creates the identity objects and
 * stamps the date with the local current time; Description starts as null.
 */
#region Using

using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

#endregion

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestCaseSummary
    {
        #region Constructors

        public TestCaseSummary()
        {
            Initialize();

        }

        #endregion

        #region Properties

        [DataMember]
        public TestCaseIdentity TestCaseIdentity { get; set; }
     
        [DataMember]
        public String Description { get; set; }
     
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedByUser { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            this.TestCaseIdentity = new TestCaseIdentity();
            this.LastModifiedDate = System.DateTime.Now;
            this.LastModifiedByUser = new ResourceIdentity();
        }

        #endregion
    }
}
