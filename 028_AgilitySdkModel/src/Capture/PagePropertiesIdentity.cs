using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a page properties identity to use in copy or restore.
    /// </summary>
    [DataContract(Name = "PagePropertiesIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PagePropertiesIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PagePropertiesIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the PagePropertiesIdentity class.
        /// </summary>
        public PagePropertiesIdentity()
        {
            this.Id = string.Empty;
            // This gives an empty collection that ConvertFromCoreModel can fill. The other
            // constructor may store null, and a deserialized identity without SystemProperties
            // also holds null, because constructors are skipped.
            this.SystemProperties = new FieldSystemPropertyIdentityCollection();
        }

        /// <summary>
        /// Creates a new instance of the PagePropertiesIdentity class.
        /// </summary>
        public PagePropertiesIdentity(string id, FieldSystemPropertyIdentityCollection properties)
        {
            this.Id = id;
            this.SystemProperties = properties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ID of the page.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets the system properties for the page.
        /// </summary>
        [DataMember(Name = "SystemProperties", Order = 2, IsRequired = false)]
        public FieldSystemPropertyIdentityCollection SystemProperties { get; set; }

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
        public DalsaTix.Core.Model.Capture.PagePropertiesIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.PagePropertiesIdentity page = new DalsaTix.Core.Model.Capture.PagePropertiesIdentity();
            page.Id = this.Id;
            // A null collection converts to a page identity with no system properties instead of
            // throwing.
            if (SystemProperties != null)
            {
                foreach (DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity property in this.SystemProperties.ConvertToCoreModel())
                {
                    page.SystemProperties.Add(property);
                }
            }

            return page;
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PagePropertiesIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            // SystemProperties is filled in place, so it must be non-null here.
            this.SystemProperties.ConvertFromCoreModel(coreModelObject.SystemProperties);
        }

        #endregion
    }
}
