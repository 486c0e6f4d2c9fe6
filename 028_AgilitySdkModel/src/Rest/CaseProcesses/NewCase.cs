using System.Runtime.Serialization;
using Rest = Agility.Sdk.Model.Rest;
using SDK = Agility.Sdk.Model;
using Agility.Sdk.Model.Rest.Capture;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// A new case
    /// </summary>
    [DataContractAttribute(Name = "NewCaseAndProgress", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewCaseAndProgress
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public NewCaseAndProgress()
        {
            // CaseReference starts empty rather than null, so a request that leaves it out is
            // serialized with an empty reference.
            CaseReference = string.Empty;
        }

        /// <summary>
        /// Gets or sets the Process version ID
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the Process name
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the case reference.
        /// </summary>
        [DataMember]
        public string CaseReference { get; set; }

        /// <summary>
        /// Gets or sets the case's Initial variables
        /// </summary>
        [DataMember]
        public CaseInitialization CaseInitialization { get; set; }

        /// <summary>
        /// Gets or sets the case's Initial Documents
        /// </summary>
        [DataMember]
        public NewDocument2Collection Documents { get; set; }
   
        /// <summary>
        /// Gets or sets the identifiers of the variables to return in the response
        /// </summary>
        [DataMember]
        public Rest.Variables.VariableIdCollection VariablesToReturn { get; set; }
    }

    /// <summary>
    /// A new case
    /// </summary>
    [DataContractAttribute(Name = "NewCase", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewCase
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public NewCase()
        {
            // Same default as NewCaseAndProgress: the case reference is empty unless the request
            // sets it.
            CaseReference = string.Empty;
        }

        /// <summary>
        /// Gets or sets the Process version ID
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the Process name
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the case reference.
        /// </summary>
        [DataMember]
        public string CaseReference { get; set; }

        /// <summary>
        /// Gets or sets the case's Initial variables
        /// </summary>
        [DataMember]
        public CaseInitialization CaseInitialization { get; set; }

        /// <summary>
        /// Gets or sets the case's Initial Documents
        /// </summary>
        [DataMember]
        public NewDocumentCollection Documents { get; set; }
    }
}
