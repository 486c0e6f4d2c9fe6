/*
 * Holds the settings and error XML for an LDAP error-handling run as a WCF data contract, and
 * copies all ten values field by field to and from the core LdapErrorData. ConvertToCoreModel and
 * ConvertFromCoreModel mirror each other exactly, so a value converted out and back arrives
 * unchanged. Any member added here has to be added to both methods to keep that true.
 */
using System;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.ActiveDirectory;
using System.Runtime.Serialization;
 
namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Ldap Synchronization
    /// </summary>
    [DataContract(Name = "LdapSynchronizationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LdapSynchronizationData : IExtensibleDataObject, ICoreModelConvertible<LdapErrorData>
    {
        /// <summary>
        /// Every member is optional on the wire. When a message leaves one out, deserialization
        /// keeps the type default: null for strings, 0 for Port and DefaultSecurityLevel, and false
        /// for the flags.
        /// </summary>
        [DataMember(Name = "ServerName", Order = 1, IsRequired = false)]
        public String ServerName { get; set; }

        [DataMember(Name = "UserName", Order = 2, IsRequired = false)]
        public String UserName { get; set; }

        /// <summary>
        /// Copied as plain text in both directions, with no change applied here.
        /// </summary>
        [DataMember(Name = "Password", Order = 3, IsRequired = false)]
        public String Password { get; set; }

        [DataMember(Name = "ErrorXml", Order = 4, IsRequired = false)]
        public String ErrorXml { get; set; }

        [DataMember(Name = "DefaultSecurityLevel", Order = 5, IsRequired = false)]
        public Int16 DefaultSecurityLevel { get; set; }

        [DataMember(Name = "SetCategoryAccess", Order = 6, IsRequired = false)]
        public Boolean SetCategoryAccess { get; set; }

        [DataMember(Name = "DeactivateUser", Order = 7, IsRequired = false)]
        public Boolean DeactivateUser { get; set; }

        [DataMember(Name = "UseSecuredConnection", Order = 8, IsRequired = false)]
        public Boolean UseSecuredConnection { get; set; }

        [DataMember(Name = "Port", Order = 9, IsRequired = false)]
        public Int32 Port { get; set; }

        [DataMember(Name = "DisplayNameField", Order = 10, IsRequired = false)]
        public String DisplayNameField { get; set; }

        /// <summary>
        /// This method supports the Data Contract extensibility model inside
        /// Microsoft's WCF framework. For more information, see the following 
        /// topic in MSDN: http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Creates a new core object on each call, so later changes to the result's properties
        /// never flow back into this instance.
        /// </summary>
        public LdapErrorData ConvertToCoreModel()
        {
            return new LdapErrorData
                       {
                           ServerName = this.ServerName,
                           Password = this.Password,
                           UserName = this.UserName,
                           DefaultSecurityLevel = this.DefaultSecurityLevel,
                           ErrorXml = this.ErrorXml,
                           SetCategoryAccess = this.SetCategoryAccess,
                           DeactivateUser = this.DeactivateUser,
                           UseSecuredConnection = this.UseSecuredConnection,
                           Port = this.Port,
                           DisplayNameField = this.DisplayNameField
                       };
        }

        public void ConvertFromCoreModel(LdapErrorData coreModelObject)
        {
            // The argument is checked with ArgumentValidator before the ten assignments below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each field is overwritten without condition, even with null or zero. This instance
            // becomes a full copy of the core object rather than a merge.
            this.ServerName = coreModelObject.ServerName;
            this.Password = coreModelObject.Password;
            this.UserName = coreModelObject.UserName;
            this.DefaultSecurityLevel = coreModelObject.DefaultSecurityLevel;
            this.ErrorXml = coreModelObject.ErrorXml;
            this.SetCategoryAccess = coreModelObject.SetCategoryAccess;
            this.DeactivateUser = coreModelObject.DeactivateUser;
            this.UseSecuredConnection = coreModelObject.UseSecuredConnection;
            this.Port = coreModelObject.Port;
            this.DisplayNameField = coreModelObject.DisplayNameField;
        }
    }
}
