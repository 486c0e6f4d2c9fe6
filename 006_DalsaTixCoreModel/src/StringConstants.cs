namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Names used in data contracts of the tenant and package models.
    /// </summary>
    public static class StringConstants
    {
        public const string SchemaNamespace = CoreNamespace.CoreDataContractNamespace;

        public const string Id = "Id";

        public const string Code = "Code";
    }
}
