namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Access a resource has to a dashboard, as the short values of
    /// DashboardIdentityEntity.AccessType (DASHBOARD_ACCESS.ACCESS_TYPE).
    /// </summary>
    public static class ResourceAccessType
    {
        public const short View = 0;
        public const short Edit = 1;
    }
}
