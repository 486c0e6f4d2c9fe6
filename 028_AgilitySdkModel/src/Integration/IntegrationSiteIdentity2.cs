/*
 * Extends the integration site identity with a change-notifying Name and a numeric
 * IntegrationType, and maps the whole identity to and from the core IntegrationSiteIdentity. Its
 * conversion methods hide the base ones with new, and because the class lists
 * ICoreModelConvertible again, calls made through that interface reach these versions, while calls
 * through a variable typed as the base class reach the base versions. A matching collection type
 * is declared alongside.
 */
namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Defines an Custom SDK Model IntegrationSiteIdentity2.
    /// </summary>
    [DataContract(Name = "IntegrationSiteIdentity2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteIdentity2 : IntegrationSiteIdentity, INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity>
    {
        private string name;

        /// <summary>
        /// Gets or sets the siteName.
        /// </summary>
        /// <value>
        /// The Site name.
        /// </value>
        [DataMember(Name = "Name", Order = 5, IsRequired = false)]
        public string Name
        {
            get { return name; }
            set
            {
                // The value is stored before the notice is raised, so handlers that read Name see
                // the new value, and the notice fires even when the value is unchanged.
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the IntegrationType.
        /// </summary>
        /// <value>
        /// The IntegrationType Id.
        /// </value>
        [DataMember(Name = "IntegrationType", Order = 6, IsRequired = false)]
        public Int16 IntegrationType { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Integration.IntegrationSiteIdentity.</returns>
        public new global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity integrationSiteCore = new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity();

            integrationSiteCore.Name = Name;
            integrationSiteCore.Id = Id;
            integrationSiteCore.Location = Location;
            // Category is mapped only by its Id, and only when both Category and its Id are set;
            // otherwise CategoryId keeps the core object's default.
            if (Category != null && Category.Id != null)
            {
                integrationSiteCore.CategoryId = Category.Id;
            }
            // AddInId is converted only when present, so a null AddInId leaves the core field at
            // its default.
            if (AddInId != null)
            {
                integrationSiteCore.AddInId = new DalsaTix.Core.Model.Integration.IntegrationAddInIdentity();
                integrationSiteCore.AddInId = AddInId.ConvertToCoreModel();
            }
            // The cast does no range check, so for example 3 becomes enum value 3 whether or not
            // ProcessReferenceType names it.
            integrationSiteCore.IntegrationType = (ProcessReferenceType)this.IntegrationType;
            
            return integrationSiteCore;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fields are overwritten in place; AddInId and Category are replaced only when the
            // core object has them, so a null there keeps whatever this instance held before.
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
            this.Location = coreModelObject.Location;
            if (coreModelObject.AddInId != null)
            {
                this.AddInId = new IntegrationAddInIdentity();
                this.AddInId.ConvertFromCoreModel(coreModelObject.AddInId);
            }
            if (coreModelObject.CategoryId != null)
            {
                // Only the category id is restored; the new CategoryIdentity's other members stay
                // at their defaults.
                this.Category = new CategoryIdentity();
                this.Category.Id = coreModelObject.CategoryId;
            }

            this.IntegrationType = (Int16)coreModelObject.IntegrationType;
        }

    }

    /// <summary>
    /// Defines an SDK Model IntegrationSiteIdentity2 collection type.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationSiteIdentity2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteIdentity2Collection : BaseCollection<IntegrationSiteIdentity2, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity>
    {
    }
}
