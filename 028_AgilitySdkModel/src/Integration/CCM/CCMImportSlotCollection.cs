namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMImportSlotCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMImportSlotCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMImportSlotCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMImportSlot, DalsaTix.Core.Model.Integration.CCM.CCMImportSlot>
    {
    }
}
