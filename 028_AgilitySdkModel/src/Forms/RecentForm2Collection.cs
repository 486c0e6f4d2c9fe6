namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RecentFormCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RecentForm2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentForm2Collection : BaseCollection<Agility.Sdk.Model.Forms.RecentForm, DalsaTix.Core.Model.Forms.RecentForm>
    {
    }
}
