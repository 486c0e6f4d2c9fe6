using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using SourceControlItemCoreModel = DalsaTix.Core.Model.SourceControl.SourceControlItem;
using SourceControlItemCollectionCoreModel = DalsaTix.Core.Model.SourceControl.SourceControlItemCollection;


namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Represents a collection of SourceControlItems
    /// </summary>
    [CollectionDataContract(Name = "SourceControlItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlItemCollection : BaseCollection<SourceControlItem, SourceControlItemCoreModel>
    {
    }
}
