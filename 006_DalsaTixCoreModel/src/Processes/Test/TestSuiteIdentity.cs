/*
 * Identifies a test suite by id, name and a floating-point version; TestSuite embeds one.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes.Test
{
    #region TestSuiteIdentity

    [DataContract]
    public class TestSuiteIdentity
    {
        #region Constructors

        public TestSuiteIdentity()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember] public string Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public double Version { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Id and Name start as empty strings rather than null; setting Version to zero only
        /// restates the default of a double.
        /// </summary>
        private void Initialize()
        {
           
           Id = String.Empty;
            Name = String.Empty;
            Version = 0;
        }

        #endregion
    }
    #endregion

}
