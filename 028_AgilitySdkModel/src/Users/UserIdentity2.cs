/*
 * SDK contract pairing a user id with a logon protocol, converted to and from the core
 * UserIdentity2. It has the same shape as the email-based identity in this namespace, with UserId
 * in place of the address.
 */
namespace Agility.Sdk.Model.Users
{
	using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContract(Name = "UserIdentity2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserIdentity2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.UserIdentity2>
    {
        /// <summary>
        /// Applies no defaults: UserId stays null and LogOnProtocol stays 0.
        /// </summary>
        public UserIdentity2()
        {
            
        }

        [DataMember(Name = "UserId", Order = 0, IsRequired = false)]
        public string UserId { get; set; }
        
        [DataMember(Name = "LogOnProtocol", Order = 1, IsRequired = false)]
        public short LogOnProtocol { get; set; }
        
        public ExtensionDataObject ExtensionData { get; set; } // Place holder for future properties
        
        public DalsaTix.Core.Model.Users.UserIdentity2 ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Users.UserIdentity2
            {
                   UserId = this.UserId,
                   LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol) this.LogOnProtocol                   
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.UserIdentity2 coreModelObject)
        {
            // A null argument throws through the validator before any property is written, so the
            // object is never left half-filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UserId = coreModelObject.UserId;                        
            this.LogOnProtocol = (short) coreModelObject.LogOnProtocol;   
        }
    }
}
