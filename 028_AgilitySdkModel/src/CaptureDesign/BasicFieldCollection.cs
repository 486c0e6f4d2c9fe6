using System.Runtime.Serialization;
using Agility.Sdk.Model;

namespace Agility.Sdk.Model.CaptureDesign
{
    /// <summary>
    /// object model for Basic field collection.
    /// </summary>
    [CollectionDataContract(Name = "BasicFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BasicFieldCollection : BaseCollection<BasicField, DalsaTix.Core.Model.CaptureDesign.BasicField>
    {
        /// <summary>
        /// Initializes a new instance of BasicFieldCollection class.
        /// </summary>
        public BasicFieldCollection()
        {
        }
    }
}
