using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Client
{
    #region ModuleInfoCollection
    /// <summary>
    /// A collection of ModuleInfo objects
    /// </summary>
    [CollectionDataContract(Name = "ModuleInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ModuleInfoCollection : BaseCollection<ModuleInfo, DalsaTix.Core.Model.Client.ModuleInfo>
    {
    }
    #endregion
}
