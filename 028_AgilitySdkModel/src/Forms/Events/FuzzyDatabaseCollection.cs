namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FuzzyDatabaseCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FuzzyDatabaseCollection : BaseCollection<Agility.Sdk.Model.Forms.Events.FuzzyDatabase, DalsaTix.Core.Model.Forms.Events.FuzzyDatabase>
    {
    }
}
