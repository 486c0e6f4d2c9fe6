namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Variables.Variable"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "Variable2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Variable2 : Agility.Sdk.Model.Variables.Variable
    {
        /// <summary>
        /// Scope of the variable: a Project variable is updated without a job.
        /// </summary>
        [DataMember(Name = "Scope", Order = 0, IsRequired = false)]
        public DalsaTix.Core.Model.Enumerations.VariableScope Scope { get; set; }
    }
}
