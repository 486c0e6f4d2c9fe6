namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ExportedLocalisationStringsCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ExportedLocalisationStringsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedLocalisationStringsCollection : BaseCollection<Agility.Sdk.Model.Server.ExportedLocalisationStrings, DalsaTix.Core.Model.Server.ExportedLocalisationStrings>
    {
    }
}
