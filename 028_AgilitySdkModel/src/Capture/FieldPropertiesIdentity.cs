using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a field properties identity to use in copy or restore.
    /// </summary>
    [DataContract(Name = "FieldPropertiesIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldPropertiesIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldPropertiesIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldPropertiesIdentity class.
        /// </summary>
        public FieldPropertiesIdentity()
        {
            // Identity and FieldSystemProperties both use Order 1. With equal orders
            // DataContractSerializer sorts by name, so FieldSystemProperties is written before
            // Identity.
            this.Identity = new RuntimeFieldIdentity();
            this.FieldSystemProperties = new FieldSystemPropertyIdentityCollection();
        }

        /// <summary>
        /// Creates a new instance of the FieldPropertiesIdentity class.
        /// </summary>
        public FieldPropertiesIdentity(RuntimeFieldIdentity fieldIdentity, FieldSystemPropertyIdentityCollection properties)
        {
            this.Identity = fieldIdentity;
            this.FieldSystemProperties = properties;
        }

        /// <summary>
        /// Creates a new instance of the FieldPropertiesIdentity class.
        /// </summary>
        public FieldPropertiesIdentity(string fieldId, FieldSystemPropertyIdentityCollection properties)
        {
            // Only the ID is set. The other identity members keep the defaults of
            // RuntimeFieldIdentity.
            this.Identity = new RuntimeFieldIdentity();
            this.Identity.Id = fieldId;
            this.FieldSystemProperties = properties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets field identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public RuntimeFieldIdentity Identity { get; set; }

        /// <summary>
        /// Gets the system properties for the field.
        /// </summary>
        [DataMember(Name = "FieldSystemProperties", Order = 1, IsRequired = false)]
        public FieldSystemPropertyIdentityCollection FieldSystemProperties { get; set; }

        /// <summary>
        /// Get or set the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Converts the carrier to a core model.
        /// </summary>
        /// <returns>Returns a core model.</returns>
        public DalsaTix.Core.Model.Capture.FieldPropertiesIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.FieldPropertiesIdentity field = new DalsaTix.Core.Model.Capture.FieldPropertiesIdentity();
            if (Identity != null) { field.Identity = this.Identity.ConvertToCoreModel(); }
            // FieldSystemProperties is read here without a null check, so it must be set before
            // converting.
            foreach (DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity property in this.FieldSystemProperties.ConvertToCoreModel())
            {
                // The carrier's FieldSystemProperties maps onto the core model's SystemProperties.
                field.SystemProperties.Add(property);
            }

            return field;
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldPropertiesIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // This updates the existing Identity in place. A null core identity leaves it
            // unchanged.
            if (coreModelObject.Identity != null) { this.Identity.ConvertFromCoreModel(coreModelObject.Identity); }

            this.FieldSystemProperties.ConvertFromCoreModel(coreModelObject.SystemProperties);
        }

        #endregion
    }
}
