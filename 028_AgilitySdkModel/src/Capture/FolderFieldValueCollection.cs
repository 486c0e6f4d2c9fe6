namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the strongly typed collection of FolderFieldValue objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FolderFieldValueCollection")]
    public class FolderFieldValueCollection : BaseCollection<
        FolderFieldValue,
        DalsaTix.Core.Model.Capture.FolderFieldValue>
    {
    }
}
