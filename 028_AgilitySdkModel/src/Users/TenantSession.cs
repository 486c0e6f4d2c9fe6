/*
 * Tenant-level session contract that adds data-center, licensing and mode flags to Session2 and
 * maps to the core TenantSession. Serialization writes the inherited Session and Session2 members
 * first, then these members in their own Order 0 to 6. Converting out builds the core object field
 * by field without calling the base. Converting in reuses the Session2 conversion for the
 * inherited members and then copies the tenant fields.
 */
namespace Agility.Sdk.Model.Users
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContract(Name = "TenantSession", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantSession : Session2, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.TenantSession>
    {
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        [DataMember(Name = "DataCenterSystemSessionId", Order = 0, IsRequired = false)]
        public string DataCenterSystemSessionId { get; set; }

        [DataMember(Name = "IsAzure", Order = 1, IsRequired = false)]
        public bool IsAzure { get; set; }

        [DataMember(Name = "IsDatabaseWindowsAuthentication", Order = 2, IsRequired = false)]
        public bool IsDatabaseWindowsAuthentication { get; set; }

        [DataMember(Name = "IsLicenseActivated", Order = 3, IsRequired = false)]
        public bool IsLicenseActivated { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA", Justification = "ok")]
        [DataMember(Name = "KTAMultipleTenantsLicenseFound", Order = 4, IsRequired = false)]
        public bool KTAMultipleTenantsLicenseFound { get; set; }

        [DataMember(Name = "IsManagementConsoleDisabled", Order = 5, IsRequired = false)]
        public bool IsManagementConsoleDisabled { get; set; }

        [DataMember(Name = "IsSelfServiceMode", Order = 6, IsRequired = false)]
        public bool IsSelfServiceMode { get; set; }

        /// <summary>
        /// The base conversions are not called here. Inherited values such as SessionId,
        /// ResourceId, DisplayName and ReserveLicenseUsed are copied by name, so a member added to
        /// a base class reaches the core TenantSession only if it is also listed in this
        /// initializer.
        /// </summary>
        public DalsaTix.Core.Model.Users.TenantSession ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Users.TenantSession
                   {
                       IsAzure = this.IsAzure,
                       IsLicenseActivated = this.IsLicenseActivated,
                       SessionId = this.SessionId,
                       ResourceId = this.ResourceId,
                       DisplayName = this.DisplayName,
                       ReserveLicenseUsed = this.ReserveLicenseUsed,
                       DataCenterSystemSessionId = this.DataCenterSystemSessionId,
                       KTAMultipleTenantsLicenseFound = this.KTAMultipleTenantsLicenseFound,
                       IsDatabaseWindowsAuthentication = this.IsDatabaseWindowsAuthentication,
                       IsManagementConsoleDisabled = this.IsManagementConsoleDisabled,
                       IsSelfServiceMode = this.IsSelfServiceMode
                   };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.TenantSession coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Passing the tenant object to Session2's conversion fills the inherited session
            // members and both Session2 flags before the tenant-specific fields below are copied;
            // the tenant object is accepted where a Session is expected.
            base.ConvertFromCoreModel(coreModelObject);
            this.IsAzure = coreModelObject.IsAzure;
            this.IsLicenseActivated = coreModelObject.IsLicenseActivated;
            this.KTAMultipleTenantsLicenseFound = coreModelObject.KTAMultipleTenantsLicenseFound;
            this.DataCenterSystemSessionId = coreModelObject.DataCenterSystemSessionId;
            this.IsDatabaseWindowsAuthentication = coreModelObject.IsDatabaseWindowsAuthentication;
            this.IsManagementConsoleDisabled = coreModelObject.IsManagementConsoleDisabled;
            this.IsSelfServiceMode = coreModelObject.IsSelfServiceMode;
        }
    }
}
