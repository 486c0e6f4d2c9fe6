namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessAssociationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessAssociationCollection : BaseCollection<Agility.Sdk.Model.Processes.ProcessAssociation, DalsaTix.Core.Model.Processes.ProcessAssociation>
    {
    }
}
