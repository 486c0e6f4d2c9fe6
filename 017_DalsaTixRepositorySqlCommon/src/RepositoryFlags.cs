namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Values of BUSINESS_PROCESS.HAS_FLOATING_ROLES.
    /// </summary>
    internal enum FloatingRoleType
    {
        False = 0,
        True = 1
    }

    /// <summary>
    /// Values of JOB_HISTORY.DEPENDENCY_INCLUDE: 1 marks the rows that later activities depend on.
    /// </summary>
    internal enum DependencyStatus
    {
        DependentOn = 1
    }
}
