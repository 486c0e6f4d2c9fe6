namespace DalsaTix.Core.Model
{
    /// <summary>
    /// The XML namespace of the core model's data contracts.
    /// </summary>
    public static class CoreNamespace
    {
        public const string CoreDataContractNamespace = "http://www.galtarix.com/agility/services/core";
    }
}
