namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormsImportWarningsInfoCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormsImportWarningsInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormsImportWarningsInfoCollection : BaseCollection<Agility.Sdk.Model.Forms.FormsImportWarningsInfo, DalsaTix.Core.Model.Forms.FormsImportWarningsInfo>
    {
    }
}
