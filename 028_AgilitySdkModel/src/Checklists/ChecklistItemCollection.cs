using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Checklists
{
    #region ChecklistItemCollection
    /// <summary>
    /// Collection of ChecklistItems
    /// </summary>
    [CollectionDataContract(Name = "ChecklistItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistItemCollection
        : BaseCollection<ChecklistItem, DalsaTix.Core.Model.Checklists.ChecklistItem>
    {
    }
    #endregion
}
