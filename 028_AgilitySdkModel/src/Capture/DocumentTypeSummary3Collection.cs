using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentTypeSummary3 
    /// </summary>
    [CollectionDataContract(Name = "DocumentTypeSummary3Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeSummary3Collection : BaseCollection<DocumentTypeSummary3, CoreModel.Capture.DocumentTypeSummary3>
    {
    }
}
