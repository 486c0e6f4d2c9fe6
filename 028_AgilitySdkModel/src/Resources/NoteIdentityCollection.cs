namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.NoteIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "NoteIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NoteIdentityCollection : BaseCollection<Agility.Sdk.Model.Resources.NoteIdentity, DalsaTix.Core.Model.Resources.NoteIdentity>
    {
    }
}
