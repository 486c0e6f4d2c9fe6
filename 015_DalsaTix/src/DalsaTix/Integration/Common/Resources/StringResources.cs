namespace DalsaTix.Integration.Common.Resources
{
    /// <summary>
    /// The resources of StringResources.resx: text looked up by name.
    /// </summary>
    public static class StringResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DalsaTix.Integration.Common.Resources.StringResources", typeof(StringResources).Assembly);
                }

                return resourceMan;
            }
        }
    }
}
