using System.Runtime.Serialization;
using Agility.Sdk.Model;

namespace Agility.Sdk.Model.CaptureDesign
{
    /// <summary>
    /// object model for Basic table group collection.
    /// </summary>
    [CollectionDataContract(Name = "BasicFieldGroupCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BasicFieldGroupCollection : BaseCollection<BasicFieldGroup, DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup>
    {
        /// <summary>
        /// Initializes a new instance of BasicFieldGroupCollection class.
        /// </summary>
        public BasicFieldGroupCollection()
        {
        }
    }
}
