/*
 * Holds a data-contract description of a script's owner: its owner id and owner kind, a version
 * number, a node id and a count of embedded processes. Only DataOwnerId gets a default; the
 * numeric fields and DataOwnerType keep the defaults of their types.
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
    #region ScriptIdentity

    [DataContract]
    public class ScriptIdentity
    {
        #region Constructors

        public ScriptIdentity()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember] public string DataOwnerId { get; set; }
        [DataMember] public double Version { get; set; }
        [DataMember] public short NodeId { get; set; }
        [DataMember] public short EmbeddedProcessCount { get; set; }
        [DataMember] public VariableScope DataOwnerType { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets DataOwnerId so that a freshly constructed instance starts with an empty id rather
        /// than a null one.
        /// </summary>
        private void Initialize()
        {
            DataOwnerId = String.Empty;
        }

        #endregion
    }
    #endregion

}
