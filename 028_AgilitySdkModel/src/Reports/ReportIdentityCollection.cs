namespace Agility.Sdk.Model.Reports
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ReportIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ReportIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportIdentityCollection : BaseCollection<Agility.Sdk.Model.Reports.ReportIdentity, DalsaTix.Core.Model.Server.ReportIdentity>
    {
    }
}
