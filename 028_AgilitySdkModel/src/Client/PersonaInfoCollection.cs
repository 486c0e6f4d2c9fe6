using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Client
{
    #region PersonaInfoCollection
    /// <summary>
    /// A collection of PersonaInfo objects
    /// </summary>
    [CollectionDataContract(Name = "PersonaInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PersonaInfoCollection : BaseCollection<PersonaInfo, DalsaTix.Core.Model.Client.PersonaInfo>
    {
    }
    #endregion
}
