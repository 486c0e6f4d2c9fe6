using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Represents a collection of GroupByCount objects.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Business rules require this complexity.")]
    [CollectionDataContract(Name = "GroupByCountCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GroupByCountCollection : BaseCollection<GroupByCount, DalsaTix.Core.Model.Tenants.GroupByCount>
    {
    }
}
