namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the strongly typed collection of DocumentField objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentFieldCollection")]
    public class DocumentFieldCollection : BaseCollection<
        DocumentField,
        DalsaTix.Core.Model.Capture.DocumentField>
    {
    }
}
