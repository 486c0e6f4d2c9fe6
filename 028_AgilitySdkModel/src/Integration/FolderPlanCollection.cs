namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.FolderPlanCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FolderPlanCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderPlanCollection : BaseCollection<Agility.Sdk.Model.Integration.FolderPlan, DalsaTix.Core.Model.Integration.FolderPlan>
    {
    }
}
