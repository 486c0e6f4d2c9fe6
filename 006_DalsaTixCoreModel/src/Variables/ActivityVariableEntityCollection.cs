#region Using directives

using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Represents a collection of ActivityVariable.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract(ItemName = "ActivityVariableEntity", IsReference = true, Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class ActivityVariableEntityCollection : BaseCollection<ActivityVariable>
    {
    }
}
