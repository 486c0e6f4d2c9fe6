/*
 * Data-contract identity of a script step, carrying only a string Id that starts as an empty
 * string rather than null.
 */
using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class ScriptStepIdentity
    {
        #region Constructors

        public ScriptStepIdentity()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public string Id { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            Id = String.Empty;
        }
        #endregion
    }

}
