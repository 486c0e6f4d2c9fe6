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
    [DataContract(Name = "LdapSynchronizationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LdapSynchronizationSettings : IExtensibleDataObject, ICoreModelConvertible<ActiveDirectorySynchronizationInput>
    {
        /// <summary>
        /// Gets or sets the name or IP of the server to connect to.
        /// </summary>
        [DataMember(Name = "ServerName", Order = 1, IsRequired = false)]
        public String ServerName { get; set; }

        /// <summary>
        /// Gets or sets the object name in the DB to test against
        /// </summary>
        [DataMember(Name = "ResourceName", Order = 2, IsRequired = false)]
        public String ResourceName { get; set; }

        /// <summary>
        /// Gets or sets the user name on the Active Directory Server to use to connect.
        /// </summary>
        [DataMember(Name = "UserName", Order = 3, IsRequired = false)]
        public String UserName { get; set; }

        /// <summary>
        /// Gets or sets the password on the Active Directory server to use to connect.
        /// </summary>
        [DataMember(Name = "Password", Order = 4, IsRequired = false)]
        public String Password { get; set; }

        /// <summary>
        /// Gets or sets the change number to last synchronize against. This allows for a partial Active Directory synchronization.
        /// </summary>
        [DataMember(Name = "LastSequenceChangeNumber", Order = 5, IsRequired = false)]
        public String LastSequenceChangeNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to chase directory references.
        /// </summary>
        [DataMember(Name = "ReferralChase", Order = 6, IsRequired = false)]
        public Boolean ReferralChase { get; set; }

        /// <summary>
        /// Gets or sets the default security level for synchronized Workers.
        /// </summary>
        [DataMember(Name = "DefaultSecurityLevel", Order = 7, IsRequired = false)]
        public Int16 DefaultSecurityLevel { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether to use the defined Worker Access Categories in the Active Directory OUs.
        /// </summary>
        [DataMember(Name = "SetCategoryAccessLists", Order = 8, IsRequired = false)]
        public Boolean SetCategoryAccessLists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to deactivate users on deletion in the Active Directory.
        /// </summary>
        [DataMember(Name = "DeactivateUser", Order = 9, IsRequired = false)]
        public Boolean DeactivateUser { get; set; }

        /// <summary>
        /// SecuredConnection
        /// </summary>
        [DataMember(Name = "UseSecuredConnection", Order = 10, IsRequired = false)]
        public Boolean UseSecuredConnection { get; set; }

        /// <summary>
        /// Port
        /// </summary>
        [DataMember(Name = "Port", Order = 11, IsRequired = false)]
        public Int32 Port { get; set; }

        /// <summary>
        /// Display field to be used.
        /// </summary>
        [DataMember(Name = "DisplayNameField", Order = 12, IsRequired = false)]
        public String DisplayNameField { get; set; }

        /// <summary>
        /// This method supports the Data Contract extensibility model inside
        /// Microsoft's WCF framework. For more information, see the following 
        /// topic in MSDN: http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// LastSequenceChangeNumber is the only member whose core name differs (LastChangeNumber).
        /// A rename on either side must be kept in step here and in ConvertFromCoreModel. The order
        /// of the initializer carries no meaning, because each member is assigned independently.
        /// </summary>
        public ActiveDirectorySynchronizationInput ConvertToCoreModel()
        {
            // Booleans, Port and DefaultSecurityLevel arrive as false or 0 when absent from the
            // message. Those defaults are passed on as real settings, and no range or port check
            // is made here. For example, a request naming only ServerName yields Port 0,
            // UseSecuredConnection false and DeactivateUser false.
            return new ActiveDirectorySynchronizationInput
            {
                ServerName = this.ServerName,
                ResourceName = this.ResourceName,
                ReferralChase = this.ReferralChase,
                Password = this.Password,
                LastChangeNumber = LastSequenceChangeNumber,
                SetCategoryAccessLists = this.SetCategoryAccessLists,
                UserName = this.UserName,
                DefaultSecurityLevel = this.DefaultSecurityLevel,
                DeactivateUser = this.DeactivateUser,
                UseSecuredConnection = this.UseSecuredConnection,
                Port = this.Port,
                DisplayNameField = this.DisplayNameField
            };
        }

        public void ConvertFromCoreModel(ActiveDirectorySynchronizationInput coreModelObject)
        {
            // Null is rejected before any member is written, so a failed call leaves the settings
            // unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ServerName = coreModelObject.ServerName;
            this.ResourceName  = coreModelObject.ResourceName;
            this.ReferralChase = coreModelObject.ReferralChase;
            this.Password = coreModelObject.Password;
            // Reverse of the LastChangeNumber mapping in ConvertToCoreModel. A null change number
            // stays null.
            this.LastSequenceChangeNumber = coreModelObject.LastChangeNumber;
            this.SetCategoryAccessLists = coreModelObject.SetCategoryAccessLists;
            this.UserName = coreModelObject.UserName;
            this.DefaultSecurityLevel = coreModelObject.DefaultSecurityLevel;
            this.DeactivateUser = coreModelObject.DeactivateUser;
            this.UseSecuredConnection = coreModelObject.UseSecuredConnection;
            this.Port = coreModelObject.Port;
            this.DisplayNameField = coreModelObject.DisplayNameField;
        }
    }
}
