using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Whether a case exists
    /// </summary>
    public class CaseExists
    {
        /// <summary>
        /// Gets or sets a value indicating if the case exists or not
        /// </summary>
        [DataMember]
        public bool DoesCaseExist { get; set; }
    }
}
