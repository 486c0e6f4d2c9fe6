namespace DalsaTix.Core.Model.Integration.CCM
{
    /// <summary>
    /// The data contract namespace of the CCM integration model.
    /// </summary>
    public static class ServiceConstants
    {
        public const string WEBNAMESPACE = CoreNamespace.CoreDataContractNamespace;
    }
}
