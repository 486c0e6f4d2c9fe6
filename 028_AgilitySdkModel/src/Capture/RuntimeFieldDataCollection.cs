namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// RuntimeFieldDataCollection data contract collection.
    /// </summary>
    [CollectionDataContract(Name = "RuntimeFieldDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldDataCollection : BaseCollection<RuntimeFieldData, DalsaTix.Core.Model.Capture.RuntimeFieldData> {}
}
