namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Processes.ProcessImportOptions"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "ProcessImportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessImportOptions2 : Agility.Sdk.Model.Processes.ProcessImportOptions
    {
    }
}
