namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of subordinate objects
    /// </summary>
    [CollectionDataContract(Name = "SubordinateCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SubordinateCollection : BaseCollection<Subordinate, DalsaTix.Core.Model.Resources.Subordinate>
    {
    }
}
