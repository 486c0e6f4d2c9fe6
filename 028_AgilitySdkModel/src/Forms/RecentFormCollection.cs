namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RecentFormCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RecentFormCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentFormCollection : BaseCollection<Agility.Sdk.Model.Forms.RecentForm, DalsaTix.Core.Model.Forms.RecentForm>
    {
    }
}
