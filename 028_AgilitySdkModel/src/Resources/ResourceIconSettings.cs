namespace Agility.Sdk.Model.Resources
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Cryptography.X509Certificates;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Defines the icon image Urls for resources
    /// </summary>
    [DataContract(Name = "ResourceIconSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceIconSettings: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceIconSettings>
    {
        /// <summary>
        /// Gets or sets the icon url for worker resource.
        /// </summary>
        /// <value>The worker resource icon URL.</value>
        [DataMember(Name = "WorkerResourceIconUrl", Order = 1, IsRequired = false)]
        public System.Uri WorkerResourceIconUrl { get; set; }

        /// <summary>
        /// Gets or sets the icon URL for group resource.
        /// </summary>
        /// <value>The group icon URL.</value>
        [DataMember(Name = "GroupIconUrl", Order = 2, IsRequired = false)]
        public System.Uri GroupIconUrl { get; set; }

        /// <summary>
        /// Gets or sets the icon URL for external resource.
        /// </summary>
        /// <value>The external resource icon URL.</value>
        [DataMember(Name = "ExternalResourceIconUrl", Order = 3, IsRequired = false)]
        public System.Uri ExternalResourceIconUrl { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<ResourceIconSettings> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceIconSettings ConvertToCoreModel()
        {
            // No constructor sets these, so all three URLs default to null, and a null passes
            // through both conversions unchanged.
            DalsaTix.Core.Model.Resources.ResourceIconSettings resourceIconSettings = new DalsaTix.Core.Model.Resources.ResourceIconSettings();
            // Both objects end up holding the same Uri instances. Uri is immutable, so sharing
            // them lets neither side alter the other's value.
            resourceIconSettings.WorkerResourceIconUrl = this.WorkerResourceIconUrl;
            resourceIconSettings.GroupIconUrl = this.GroupIconUrl;
            resourceIconSettings.ExternalResourceIconUrl = this.ExternalResourceIconUrl;

            return resourceIconSettings;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceIconSettings coreModelObject)
        {
            // The source must not be null. Fields are copied only after this check.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The assignment order differs from ConvertToCoreModel and has no effect, since each
            // property is independent.
            this.ExternalResourceIconUrl = coreModelObject.ExternalResourceIconUrl;
            this.GroupIconUrl = coreModelObject.GroupIconUrl;
            this.WorkerResourceIconUrl = coreModelObject.WorkerResourceIconUrl;
        }

        #endregion
    }
}
