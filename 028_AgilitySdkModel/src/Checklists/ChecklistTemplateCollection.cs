namespace Agility.Sdk.Model.Checklists
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Checklists.ChecklistTemplateCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ChecklistTemplateCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistTemplateCollection : BaseCollection<Agility.Sdk.Model.Checklists.ChecklistTemplate, DalsaTix.Core.Model.Checklists.ChecklistTemplate>
    {
    }
}
