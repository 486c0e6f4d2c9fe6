namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// PageIndexCollection entity data model
    /// </summary>
    [CollectionDataContract(Name = "PageIndexCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageIndexCollection : BaseCollection<PageIndex, DalsaTix.Core.Model.Capture.PageIndex> { }

}
