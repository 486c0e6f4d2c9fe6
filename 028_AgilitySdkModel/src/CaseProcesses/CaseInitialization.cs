namespace Agility.Sdk.Model.CaseProcesses
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Jobs;

    /// <summary>
    /// The start date and input variables of a new case; a case starts as a job does.
    /// </summary>
    [DataContract(Name = "CaseInitialization", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseInitialization : JobInitialization
    {
    }

    /// <summary>
    /// The start date, input variables and documents of a new case.
    /// </summary>
    [DataContract(Name = "CaseWithDocumentsInitialization", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseWithDocumentsInitialization : JobWithDocumentsInitialization
    {
    }
}
