namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The collection of <see cref="Supervisor"/>
    /// </summary>
    [CollectionDataContract]
    public class SupervisorCollection : BaseCollection<Supervisor>
    {
    }
}
