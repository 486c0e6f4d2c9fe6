namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Server.WorkerTaskSummary"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "WorkerTaskSummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskSummary2 : Agility.Sdk.Model.Server.WorkerTaskSummary
    {
    }
}
