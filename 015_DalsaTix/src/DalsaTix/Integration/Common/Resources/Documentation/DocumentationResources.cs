/*
 * Builds one ResourceManager over this assembly's embedded DocumentationResources on first use and
 * keeps it. Unlike StringResources, lookups keep their case.
 */
namespace DalsaTix.Integration.Common.Resources.Documentation
{
    /// <summary>
    /// The resources of DocumentationResources.resx: text looked up by name.
    /// </summary>
    public static class DocumentationResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's full name, or lookups throw
                    // MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("DalsaTix.Integration.Common.Resources.Documentation.DocumentationResources", typeof(DocumentationResources).Assembly);
                }

                return resourceMan;
            }
        }
    }
}
