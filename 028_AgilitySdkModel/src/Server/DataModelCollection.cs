using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Collection of Data Models
    /// </summary>
    [CollectionDataContract(Name = "DataModelCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataModelCollection : BaseCollection<DataModel, DalsaTix.Core.Model.Server.DataModel>
    {
    }
}
