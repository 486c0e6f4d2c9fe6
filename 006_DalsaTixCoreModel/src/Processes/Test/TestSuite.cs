/*
 * Describes a test suite by its identity, its category and the collection of process identities it
 * groups. The constructor creates all three, so a new suite has an empty-string id and name,
 * version zero and an empty process list.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Processes.Test
{
    #region TestSuite

    [DataContract]
    public class TestSuite
    {
        #region Constructors

        public TestSuite()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember] public TestSuiteIdentity TestSuiteIdentity { get; set; }
        [DataMember] public ProcessIdentityCollection Processes { get; set; }
        [DataMember] public CategoryIdentity CategoryIdentity { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            TestSuiteIdentity = new TestSuiteIdentity();
            CategoryIdentity = new CategoryIdentity();
            Processes = new ProcessIdentityCollection();
        }

        #endregion
    }

    #endregion

}
