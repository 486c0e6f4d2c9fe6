using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Representa the wrapper around a collection of ClassificationResult
    /// </summary>
    [CollectionDataContract(
        Name = "ClassificationResultCollection", 
        Namespace = "http://www.galtarix.com/agility/services/sdk")]  
    public class ClassificationResultCollection :
        BaseCollection<ClassificationResult, DalsaTix.Core.Model.Capture.ClassificationResult>
    {
    }
}
