using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Represents settings for configuring email-based license alerts/notifications
    /// </summary>
    [DataContract(Name = "LicenseNotificationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseNotificationSettings :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.LicenseNotificationSettings>
    {
        #region Constructors

        public LicenseNotificationSettings() { }

        #endregion

        #region Properties

        /// <summary>
        /// The email address to send license limit alert notifications. This is just a string and can be a distribution list email address.
        /// </summary>
        /// <value>The email address.</value>
        [DataMember(Name = "EmailAddress", Order = 0, IsRequired = false)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible implementation

        /// <summary>
        /// The address is copied unvalidated. A distribution list address or an empty string passes
        /// through as given.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.LicenseNotificationSettings ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Tenants.LicenseNotificationSettings
            {
                EmailAddress = this.EmailAddress
            };
        }

        /// <summary>
        /// A null argument throws before EmailAddress is assigned.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.LicenseNotificationSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);
            this.EmailAddress = coreModelObject.EmailAddress;
        }

        #endregion
    }
}
