using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of FieldCustomZoom
    /// </summary>
    [CollectionDataContract(Name = "FieldCustomZoomCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldCustomZoomCollection : BaseCollection<FieldCustomZoom, CoreModel.Capture.FieldCustomZoom>
    {
    }
}
