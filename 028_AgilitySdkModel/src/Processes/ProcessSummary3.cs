namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Processes.ProcessSummary2"/> in the service contracts, filled from the
    /// core process summary.
    /// </summary>
    [DataContract(Name = "ProcessSummary3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessSummary3 : Agility.Sdk.Model.Processes.ProcessSummary2
    {
    }
}
