using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Integration.Model.Integration;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// This class does not implement IExtensibleDataObject, so members the contract does not know
    /// are dropped on a round trip.
    /// </summary>
    [DataContract(Name = "ExchangeFolder ", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExchangeFolder : ICoreModelConvertible<Server.Integration.Model.Integration.ExchangeFolder>
    {
        /// <summary>
        /// Member order starts at 0 here.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 0, IsRequired = false)]
        public string FolderId { get; set; }
        
        [DataMember(Name = "FolderName", Order = 1, IsRequired = false)]
        public string FolderName { get; set; }
        
        public Server.Integration.Model.Integration.ExchangeFolder ConvertToCoreModel()
        {
            // A new core object is built on each call. Null names pass through unchanged.
            return new Server.Integration.Model.Integration.ExchangeFolder()
            {
                FolderId = FolderId,
                FolderName = FolderName
            };
            
        }

        public void ConvertFromCoreModel(Server.Integration.Model.Integration.ExchangeFolder coreModelObject)
        {
            // The argument is checked before the two values are copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            FolderId = coreModelObject.FolderId;
            FolderName = coreModelObject.FolderName;
        }
    }
}
