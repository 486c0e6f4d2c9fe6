namespace DalsaTix.Core.Model.Roles
{
    /// <summary>
    /// Roles of a process map.
    /// </summary>
    public static class RoleMap
    {
        /// <summary>
        /// Role filter passed to GetRolesForMap: Fixed and Floating restrict the roles to that
        /// RoleType; Swimlane returns the roles of every type used by the map's swimlanes.
        /// </summary>
        public enum Type
        {
            Fixed = 0,
            Floating = 1,
            Swimlane = 2,
        }
    }
}
