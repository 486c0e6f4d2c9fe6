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
                    // Callers name some texts in another case (StringName.Whenbasic and WhenBasic, Threadpool and
                    // ThreadPool), and a resource file cannot hold two names that differ only in case.
                    resourceMan.IgnoreCase = true;
                }

                return resourceMan;
            }
        }
    }
}
