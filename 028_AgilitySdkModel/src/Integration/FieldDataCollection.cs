using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// Defines an SDK Model FieldData collection type.
    /// </summary>
    [CollectionDataContract(Name = "FieldDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldDataCollection : BaseCollection<FieldData, DalsaTix.Core.Model.Integration.FieldData>
    {
    }
}
