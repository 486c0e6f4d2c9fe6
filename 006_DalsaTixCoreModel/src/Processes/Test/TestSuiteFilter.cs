/*
 * Search criteria for test suites: a category and a free-text search string. A new filter has a
 * freshly created category identity and an empty rather than null SearchText.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Processes.Test
{
    #region TestSuite

    [DataContract]
    public class TestSuiteFilter
    {
        #region Constructors

        public TestSuiteFilter()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember] public CategoryIdentity Category { get; set; }
        [DataMember] public string SearchText { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            Category = new CategoryIdentity();
            SearchText = String.Empty;
        }

        #endregion
    }

    #endregion

}
