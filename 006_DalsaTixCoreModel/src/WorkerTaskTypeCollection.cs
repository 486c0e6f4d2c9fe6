#region Using directives

using DalsaTix.Core.Model.Enumerations;

#endregion

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// A List of the element of the given type.
    /// </summary>
    public class WorkerTaskTypeCollection : BaseCollection<WorkerTaskType>
    { }
}
