namespace DalsaTix.Core.Simulation
{
    /// <summary>
    /// Status of a simulated resource, as SimResource stores it (a short).
    /// </summary>
    public enum SimResourceStatusType : short
    {
        Resource_CreatingJob = 0,
        Resource_Busy = 1,
        Resource_Inactive = 2,
        Resource_Active = Resource_Inactive, // idle, free to take work: SimResource's "InActive" (2)
        Resource_UnavailableScheduled = 4,
    }

    /// <summary>
    /// Unit of the monitor's resource idle period (MonitorSettings.ResourceIdlePeriod).
    /// </summary>
    public enum RocketResourceIdlePeriodType : short
    {
        Hours = 1,
        Minutes = 2,
    }

    /// <summary>
    /// The node id under which a simulation keeps a process's own dynamic service standard.
    /// </summary>
    public enum DynamicServiceStandardType : short
    {
        DynServDuration = -1,
    }
}
