using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>The KeyValuePredictionCollection provides an object representation that is a collection of Agility.Sdk.Model.Capture.KeyValuePrediction objects.</para>
    /// <para>The Agility.Sdk.Model.Capture.KeyValuePrediction objects are used to link the keys of key-value fields with their associated values.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [CollectionDataContract(Name = "KeyValuePredictionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KeyValuePredictionCollection : BaseCollection<KeyValuePrediction, DalsaTix.Core.Model.Capture.KeyValuePrediction>
    {
    }
}
