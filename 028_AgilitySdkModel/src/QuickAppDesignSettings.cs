/*
 * Holds a quick app's design settings as a serializable contract: key data fields, the
 * AlwaysGenerateCNJForm flag, maintenance and functional access resources, resource access tokens,
 * an image and a description. It also converts them to and from the core-model type. The
 * constructor creates every collection and the image so that both converters can work on them.
 * ConvertToCoreModel fills the collections the new core object exposes, and ConvertFromCoreModel
 * writes the core values into the existing SDK instances.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


using Agility.Common;
using Agility.Common.Validation;

using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace
    Agility.Sdk.Model.QuickApps
{
    [DataContract(
        Name = "QuickAppDesignSettings",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppDesignSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppDesignSettings>
    {
        /// <summary>
        /// These instances are the targets ConvertFromCoreModel writes into; it never creates
        /// replacements.
        /// </summary>
        public QuickAppDesignSettings()
        {
            KeyDataFields = new KeyDataFieldCollection();
            MaintenanceAccessResources = new ResourceIdentityCollection();
            FunctionalAccessResources = new ResourceIdentityCollection();
            ResourceAccessTokens = new ResourceAccessCollection();
            Image = new AssetIdentity();
        }


        [DataMember(Name = "KeyDataFields", Order = 0, IsRequired = false)]
        public KeyDataFieldCollection KeyDataFields { get; set; }

        [DataMember(Name = "AlwaysGenerateCNJForm", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "The name is correct")]
        public bool AlwaysGenerateCNJForm { get; set; }

        [DataMember(Name = "MaintenanceAccessResources", Order = 2, IsRequired = false)]
        public ResourceIdentityCollection MaintenanceAccessResources { get; set; }

        [DataMember(Name = "Image", Order = 3, IsRequired = false)]
        public AssetIdentity Image { get; set; }

        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "ResourceAccessTokens", Order = 5, IsRequired = false)]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember(Name = "FunctionalAccessResources", Order = 6, IsRequired = false)]
        public ResourceIdentityCollection FunctionalAccessResources { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Each collection is converted into the matching collection of the new core object rather
        /// than assigned. A null SDK collection leaves that core collection as the core constructor
        /// left it.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppDesignSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.QuickApps.QuickAppDesignSettings coreModelQuickAppDesignSettings = new DalsaTix.Core.Model.QuickApps.QuickAppDesignSettings();

            if (this.KeyDataFields != null)
            {
                this.KeyDataFields.ConvertCollectionToCoreModel(coreModelQuickAppDesignSettings.KeyDataFields);
            }

            // The flag is copied as it is, with no null check needed for a bool.
            coreModelQuickAppDesignSettings.AlwaysGenerateCNJForm = this.AlwaysGenerateCNJForm;

            if (this.MaintenanceAccessResources != null)
            {
                this.MaintenanceAccessResources.ConvertCollectionToCoreModel(coreModelQuickAppDesignSettings.MaintenanceAccessResources);
            }

            if (this.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens.ConvertCollectionToCoreModel(coreModelQuickAppDesignSettings.ResourceAccessTokens);
            }

            if (this.FunctionalAccessResources != null)
            {
                this.FunctionalAccessResources.ConvertCollectionToCoreModel(coreModelQuickAppDesignSettings.FunctionalAccessResources);
            }

            if (this.Image != null)
            {
                coreModelQuickAppDesignSettings.Image = Image.ConvertToCoreModel();
            }

            // Description is copied even when it is null.
            coreModelQuickAppDesignSettings.Description = Description;


            return coreModelQuickAppDesignSettings;
        }

        /// <summary>
        /// No member is null-checked here. Each collection and the image are filled in place, so
        /// these properties must still hold the constructor's instances, and each core member is
        /// passed on whatever its value.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppDesignSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.KeyDataFields.ConvertFromCoreModel(coreModelObject.KeyDataFields);

            this.AlwaysGenerateCNJForm = coreModelObject.AlwaysGenerateCNJForm;


            this.MaintenanceAccessResources.ConvertFromCoreModel(coreModelObject.MaintenanceAccessResources);

            this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);

            this.FunctionalAccessResources.ConvertFromCoreModel(coreModelObject.FunctionalAccessResources);
            this.Image.ConvertFromCoreModel(coreModelObject.Image);

            this.Description = coreModelObject.Description;

        }
    }
}
