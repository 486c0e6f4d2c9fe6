namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the strongly typed collection of Page objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "PageCollection")]
    public class PageCollection : BaseCollection<
        Page,
        DalsaTix.Core.Model.Capture.Page>
    {
    }
}
