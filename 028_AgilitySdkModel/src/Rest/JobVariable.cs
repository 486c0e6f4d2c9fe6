using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Rest.Variables;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest
{
    /// <summary>
    /// The JobVariable class is the logical representation of a JobVariable within a BPM job.
    /// </summary>
    public class JobVariable
    {
        /// <summary>
        /// Retrieves or sets the variable identifier of the variable.
        /// </summary>
        [DataMember()]
        public string VarId { get; set; }

        /// <summary>
        /// Retrieves or sets the display name of the variable.
        /// </summary>
        [DataMember()]
        public string DisplayName { get; set; }

        /// <summary>
        /// Retrieves or sets the value of the variable.
        /// </summary>
        [DataMember()]
        public string Value { get; set; }

        /// <summary>
        /// Retrieves or sets the variable type of the variable.
        /// </summary>
        [DataMember()]
        public Int16 VariableType { get; set; }
    } 
}
