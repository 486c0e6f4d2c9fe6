using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// The identifier of a case
    /// </summary>
    [DataContractAttribute(Name = "CaseIdOutput")]
    public class CaseIdOutput
    {
        /// <summary>
        /// Gets or sets the case id
        /// </summary>
        [DataMember]
        [Required]
        public string CaseId { get; set; }
    }
}
