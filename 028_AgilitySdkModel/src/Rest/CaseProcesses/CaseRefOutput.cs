using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// The reference of a case
    /// </summary>
    [DataContractAttribute(Name = "CaseRefOutput")]
    public class CaseRefOutput
    {
        /// <summary>
        /// Gets or sets the case reference
        /// </summary>
        [DataMember]
        [Required]
        public string CaseReference { get; set; }
    }
}
