namespace Agility.Sdk.Model.Capture
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Capture;

    /// <summary>
    /// Represents PageData2Collection Page data 2 collection .
    /// </summary>
    [CollectionDataContract(
        Name = "PageData2Collection",
        Namespace = "http://schemas.example/agility/services/sdk")]
    public class PageData2Collection : BaseCollection<PageData2, DalsaTix.Core.Model.Capture.PageData>
    {
    }
}
