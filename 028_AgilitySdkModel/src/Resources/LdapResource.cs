using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Ldap Resource
    /// </summary>
    [DataContract(Name="LdapResource", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class LdapResource : IExtensibleDataObject
    {

        #region Properties
        /// <summary> This property is used to get or set the Ldap Name </summary> 
        [DataMember(Name = "LdapName", Order = 1, IsRequired = false)]
        public String LdapName { get; set; }

        /// <summary> The Resource Id </summary> 
        [DataMember(Name = "ResourceId", Order = 2, IsRequired = false)]
        public String ResourceId { get; set; }

        /// <summary> The Error Text </summary> 
        [DataMember(Name = "ErrorText", Order = 3, IsRequired = false)]
        public String ErrorText { get; set; }

        /// <summary> The Email </summary> 
        [DataMember(Name = "Email", Order = 4, IsRequired = false)]
        public String Email { get; set; }

        /// <summary> The Ldap FullPath </summary> 
        [DataMember(Name = "LdapFullPath", Order = 5, IsRequired = false)]
        public String LdapFullPath { get; set; }

        /// <summary> The Ldap Resource Type </summary> 
        [DataMember(Name = "LdapResourceType", Order = 6, IsRequired = false)]
        public String LdapResourceType { get; set; }

        /// <summary> Deleted </summary> 
        [DataMember(Name = "Deleted", Order = 7, IsRequired = false)]
        public String Deleted { get; set; }
        #endregion
        /// <summary>
        /// This method supports the Data Contract extensibility model inside
        /// Microsoft's WCF framework. For more information, see the following 
        /// topic in MSDN: http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
