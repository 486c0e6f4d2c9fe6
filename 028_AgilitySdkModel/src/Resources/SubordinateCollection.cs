namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Settings;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of subordinate objects
    /// </summary>
    [CollectionDataContract(Name = "SubordinateCollection", Namespace = Constants.Sdk)]
    public class SubordinateCollection : BaseCollection<Subordinate, Server.Core.Model.Resources.Subordinate>
    {
    }
}
