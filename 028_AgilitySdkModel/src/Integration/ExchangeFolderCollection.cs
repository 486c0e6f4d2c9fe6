using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// The type arguments pair each SDK folder with the server integration type of the same name.
    /// </summary>
    [CollectionDataContract(Name = "ExchangeFolderCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExchangeFolderCollection : BaseCollection<ExchangeFolder, Server.Integration.Model.Integration.ExchangeFolder>
    {
    }
}
