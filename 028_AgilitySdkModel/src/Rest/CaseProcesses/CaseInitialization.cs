using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// A new case with case reference and a new variable.
    /// </summary>
    [DataContract(Name = "CaseInitialization", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseInitialization
    {
        /// <summary>
        /// Gets or sets a collection of input variables
        /// </summary>
        [DataMember]
        public Jobs.InputVariableCollection InputVariables { get; set; }
    }

}
