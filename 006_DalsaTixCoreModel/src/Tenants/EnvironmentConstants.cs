namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// Names of tenant environments.
    /// </summary>
    public static class EnvironmentConstants
    {
        /// <summary>
        /// The tenant's production environment (its schema is "live" too).
        /// </summary>
        public const string Live = "live";
    }
}
