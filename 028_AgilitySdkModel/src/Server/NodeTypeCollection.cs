namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of simples node types
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "NodeTypeCollection")]
    public class NodeTypeCollection : System.Collections.Generic.List<short>
    {
    }
}
