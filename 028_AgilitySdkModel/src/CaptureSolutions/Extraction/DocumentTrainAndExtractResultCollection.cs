namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the collection of train and extract results.
    /// </summary>
    [CollectionDataContract(Name = "DocumentTrainAndExtractResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTrainAndExtractResultCollection : BaseCollection<DocumentTrainAndExtractResult, DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResult>
    {
    }
}
