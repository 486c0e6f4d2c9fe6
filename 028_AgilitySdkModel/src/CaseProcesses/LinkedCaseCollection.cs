namespace Agility.Sdk.Model.CaseProcesses
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CaseProcesses.LinkedCaseCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "LinkedCaseCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LinkedCaseCollection : BaseCollection<Agility.Sdk.Model.CaseProcesses.LinkedCase, DalsaTix.Core.Model.CaseProcesses.LinkedCase>
    {
    }
}
