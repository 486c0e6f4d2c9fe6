namespace DalsaTix.Core.Activities
{
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Identifier types and mapping attributes of a resource info activity that are resolved at run time.
    /// </summary>
    public enum RuntimeResaourceAttribute : short
    {
        /// <summary>
        /// The identifier is the name of a role of a process whose id a worker alias variable holds.
        /// </summary>
        WorkerRole = (short)ResInfoIdType.Name + 1,

        /// <summary>
        /// The identifier is the id of a role.
        /// </summary>
        RoleName,

        /// <summary>
        /// The mapping whose target variable holds the process id of the worker role.
        /// </summary>
        WorkerAlias = (short)ResourceInfo.SupervisorInternalId + 1,
    }
}
