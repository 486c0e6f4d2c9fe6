namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ImportConnectionIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportConnectionIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>
    {
    }
}
