namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The status changes an administrator can ask for on a tenant environment; the values are
    /// those of TenantStatus.Active and TenantStatus.InActive.
    /// </summary>
    public enum TenantStatusOption
    {
        Activate = TenantStatus.Active,
        Deactivate = TenantStatus.InActive,
    }
}
