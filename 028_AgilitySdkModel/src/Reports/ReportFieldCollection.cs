namespace Agility.Sdk.Model.Reports
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ReportFieldCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ReportFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportFieldCollection : BaseCollection<Agility.Sdk.Model.Reports.ReportField, DalsaTix.Core.Model.Server.ReportField>
    {
    }
}
