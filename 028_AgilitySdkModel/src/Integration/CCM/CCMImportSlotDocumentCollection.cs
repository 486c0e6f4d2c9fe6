namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocumentCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMImportSlotDocumentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMImportSlotDocumentCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMImportSlotDocument, DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument>
    {
    }
}
