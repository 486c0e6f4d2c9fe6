using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents the properties of an IPage in the SDK model.
    /// </summary>
    [DataContract(Name = "PageProperties", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageProperties : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageProperties>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the PageProperties class.
        /// </summary>
        public PageProperties()
        {
            // Only the parameterless constructor fills in defaults. DataContractSerializer does
            // not run constructors, so a received page that lacks an element keeps null for that
            // member.
            Initialize();
        }

        /// <summary>
        /// Creates a new instance of the PageProperties class.
        /// </summary>
        public PageProperties(string id, FieldSystemPropertyCollection properties)
        {
            this.Id = id;
            // The collection is stored as passed, not copied, and may be null. Changes the caller
            // makes to it later show through this page.
            this.PropertyCollection = properties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ID of the page.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets the properties for the page.
        /// </summary>
        [DataMember(Name = "Properties", Order = 2, IsRequired = false)]
        public FieldSystemPropertyCollection PropertyCollection { get; set; }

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
        public DalsaTix.Core.Model.Capture.PageProperties ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.PageProperties page = new DalsaTix.Core.Model.Capture.PageProperties();
            page.Id = this.Id;
            // A null PropertyCollection is treated as holding no properties.
            if (this.PropertyCollection != null)
            {
                foreach (DalsaTix.Core.Model.Capture.FieldSystemProperty property in this.PropertyCollection.ConvertToCoreModel())
                {
                    page.PropertyCollection.Add(property);
                }
            }

            return page;
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            // This converts into the existing collection rather than replacing it; one is created
            // first if the carrier holds none.
            if (this.PropertyCollection == null)
            {
                this.PropertyCollection = new FieldSystemPropertyCollection();
            }
            this.PropertyCollection.ConvertFromCoreModel(coreModelObject.PropertyCollection);
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        private void Initialize()
        {
            this.Id = string.Empty;
            this.PropertyCollection = new FieldSystemPropertyCollection();
        }

        #endregion
    }
}
