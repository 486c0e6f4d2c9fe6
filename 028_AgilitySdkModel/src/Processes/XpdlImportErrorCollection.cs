namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.Xpdl.XpdlImportErrorCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "XpdlImportErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class XpdlImportErrorCollection : BaseCollection<XpdlImportError, DalsaTix.Core.Model.Integration.Xpdl.XpdlImportError>
    {
    }
}
