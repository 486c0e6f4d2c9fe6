namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the strongly typed collection of DocumentFieldValue objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentFieldValueCollection")]
    public class DocumentFieldValueCollection : BaseCollection<
        DocumentFieldValue,
        DalsaTix.Core.Model.Capture.DocumentFieldValue>
    {
    }
}
