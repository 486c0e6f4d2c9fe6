namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// The data contract namespace of form definitions.
    /// </summary>
    public static class APPCONSTANTS
    {
        public const string EFORMDEF_ASSEMBLY_URL = CoreNamespace.CoreDataContractNamespace;
    }
}
