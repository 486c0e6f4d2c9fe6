namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSetCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMDataBackboneFieldSetCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDataBackboneFieldSetCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMDataBackboneFieldSet, DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSet>
    {
    }
}
