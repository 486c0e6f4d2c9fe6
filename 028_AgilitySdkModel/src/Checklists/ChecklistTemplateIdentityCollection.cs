using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Checklists
{
    #region ChecklistTemplateIdentityCollection
    /// <summary>
    /// Collection of ChecklistTemplateIdentitys
    /// </summary>
    [CollectionDataContract(Name = "ChecklistTemplateIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class  ChecklistTemplateIdentityCollection 
        : BaseCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>
    {
    }
    #endregion
}
