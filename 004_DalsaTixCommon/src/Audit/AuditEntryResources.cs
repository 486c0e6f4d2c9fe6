/*
 * Gives lazy access to a ResourceManager over the embedded resources named
 * DalsaTix.Common.Audit.AuditEntryResources in this type's own assembly, building it on first use
 * and reusing it on later reads.
 */
namespace DalsaTix.Common.Audit
{
    /// <summary>
    /// The resources of AuditEntryResources.resx: text looked up by name.
    /// </summary>
    public static class AuditEntryResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DalsaTix.Common.Audit.AuditEntryResources", typeof(AuditEntryResources).Assembly);
                }

                return resourceMan;
            }
        }
    }
}
