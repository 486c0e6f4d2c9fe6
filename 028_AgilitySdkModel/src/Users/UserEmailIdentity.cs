/*
 * SDK contract pairing an email address with a logon protocol, converted to and from the core
 * UserEmailIdentity; the protocol is sent as a short and cast to the core enumeration.
 */
namespace Agility.Sdk.Model.Users
{
	using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContract(Name = "UserEmailIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserEmailIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.UserEmailIdentity>
    {        
		/// <summary>
		/// Applies no defaults: EmailAddress stays null and LogOnProtocol stays 0 until they are
		/// set.
		/// </summary>
		public UserEmailIdentity()
        {            
            
        }

        [DataMember(Name = "EmailAddress", Order = 0, IsRequired = false)]
        public string EmailAddress { get; set; }
        
        [DataMember(Name = "LogOnProtocol", Order = 1, IsRequired = false)]
        public short LogOnProtocol { get; set; }
        
        /// <summary>
        /// Keeps members the serializer does not recognise, so they survive when the same message
        /// is read and written back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; } // Place holder for future properties

        public DalsaTix.Core.Model.Users.UserEmailIdentity ConvertToCoreModel()
        {
            // The cast to LogOnProtocol is unchecked, so any short value, defined or not, is
            // carried into the core object.
            return new DalsaTix.Core.Model.Users.UserEmailIdentity
            {
                   EmailAddress = this.EmailAddress,
                   LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol) this.LogOnProtocol,
                   
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.UserEmailIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.EmailAddress = coreModelObject.EmailAddress;                        
            this.LogOnProtocol = (short) coreModelObject.LogOnProtocol;            
        }    
    }    
}
