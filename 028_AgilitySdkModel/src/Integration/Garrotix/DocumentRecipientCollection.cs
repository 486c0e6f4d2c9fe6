using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Garrotix
{
    /// <summary>
    /// Represents a collection of DocumentRecipient objects
    /// </summary>
    [CollectionDataContract(Name = "DocumentRecipientCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentRecipientCollection : BaseCollection<DocumentRecipient, DalsaTix.Core.Model.Integration.Garrotix.DocumentRecipient>
    {
        /// <summary>
        /// Initializes a new virgin instance of the <see cref="DocumentRecipientCollection"/> class.
        /// </summary>
        public DocumentRecipientCollection()
        {
        }
    }
}
