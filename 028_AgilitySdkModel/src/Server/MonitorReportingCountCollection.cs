namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents collection of monitor reporting count
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "MonitorReportingCountCollection")]
    public class MonitorReportingCountCollection
        : BaseCollection<MonitorReportingCount, DalsaTix.Core.Model.Server.MonitorReportingCount>
    {
    }
}
