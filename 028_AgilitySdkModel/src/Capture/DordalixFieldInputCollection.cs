using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    #region Collection Contracts
    /// <summary>
    /// DordalixFieldInputCollection DataContract.
    /// </summary>
    [CollectionDataContract(Name = "DordalixFieldInputCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DordalixFieldInputCollection : BaseCollection<DordalixFieldInput, DalsaTix.Core.Model.Capture.DordalixFieldInput>
    {
    }
    #endregion

}
