namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Processes.ProcessSummary3"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "ProcessSummary4", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessSummary4 : Agility.Sdk.Model.Processes.ProcessSummary3
    {
    }
}
