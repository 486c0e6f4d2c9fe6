namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Kind of a process's .NET reference, as the short values of DotNetReferenceIdentity.ReferenceType.
    /// </summary>
    public static class DotNetReferenceType
    {
        public const short Assembly = 0;
        public const short APT = 1;
        public const short SpecialAction = 2;
    }
}
