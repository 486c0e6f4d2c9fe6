using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of FieldStatus 
    /// </summary>
    [CollectionDataContract(Name = "FieldStatusCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldStatusCollection : BaseCollection<FieldStatus, CoreModel.Capture.FieldStatus>
    {
    }
}
