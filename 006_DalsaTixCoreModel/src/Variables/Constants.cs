namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Data contract namespaces of the variable, activity, milestone and scripting models.
    /// </summary>
    public class Constants
    {
        public const string Namespace = CoreNamespace.CoreDataContractNamespace;

        public const string DalsaTixDataContractWebNamespace = CoreNamespace.CoreDataContractNamespace;

        public const string TaldeRoNamespace = CoreNamespace.CoreDataContractNamespace;

        public static class Namespaces
        {
            public const string Entities = CoreNamespace.CoreDataContractNamespace + "/entities";
        }
    }
}
