namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Data member names of a package version.
    /// </summary>
    public static class ModelConstants
    {
        public const string ModelVersion = "ModelVersion";

        public const string LastModifiedByName = "LastModifiedByName";

        public const string LastModifiedDate = "LastModifiedDate";

        public const string Comments = "Comments";
    }
}
