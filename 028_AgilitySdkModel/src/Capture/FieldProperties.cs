using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents properties of runtime field.
    /// </summary>
    [DataContract(Name = "FieldProperties", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldProperties : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldProperties>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldProperties class.
        /// </summary>
        public FieldProperties()
        {
            // The identity's Id and Name start as empty strings, and the property collection
            // starts empty, so ConvertFromCoreModel has targets to fill.
            Initialize();
        }

        /// <summary>
        /// Creates a new instance of the FieldProperties class.
        /// </summary>
        public FieldProperties(RuntimeFieldIdentity fieldIdentity, FieldSystemPropertyCollection properties)
        {
            this.Identity = fieldIdentity;
            this.PropertyCollection = properties;
        }

        /// <summary>
        /// Creates a new instance of the FieldProperties class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        public FieldProperties(string fieldId, int row = -1, int col = -1, FieldSystemPropertyCollection properties = null)
        {
            // A new identity is built for each call. Row and column are -1 unless the caller
            // supplies them, and PropertyCollection stays null when omitted.
            this.Identity = new RuntimeFieldIdentity();
            this.Identity.Id = fieldId;
            this.Identity.TableRow = row;
            this.Identity.TableColumn = col;
            this.PropertyCollection = properties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets field identity.
        /// </summary>
        [DataMember(Name = "FieldIdentity", Order = 1, IsRequired = false)]
        public RuntimeFieldIdentity Identity { get; set; }

        /// <summary>
        /// Gets the properties for the field.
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
        public DalsaTix.Core.Model.Capture.FieldProperties ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.FieldProperties field = new DalsaTix.Core.Model.Capture.FieldProperties();
            // Null members are skipped, and the matching core model members are left as this
            // method found them.
            if (Identity != null) { field.Identity = Identity.ConvertToCoreModel(); }
            if (this.PropertyCollection != null)
            {
                foreach (DalsaTix.Core.Model.Capture.FieldSystemProperty property in this.PropertyCollection.ConvertToCoreModel())
                {
                    field.PropertyCollection.Add(property);
                }
            }

            return field;
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // This updates the carrier's existing identity in place, so Identity must be non-null.
            // A null core identity leaves the carrier's identity unchanged.
            if (coreModelObject.Identity != null) { Identity.ConvertFromCoreModel(coreModelObject.Identity); }

            // The collection is also filled in place, so it is created first when absent.
            if (this.PropertyCollection == null) { this.PropertyCollection = new FieldSystemPropertyCollection(); }
            this.PropertyCollection.ConvertFromCoreModel(coreModelObject.PropertyCollection);
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new RuntimeFieldIdentity();
            // The identity's table row and column are left at whatever RuntimeFieldIdentity sets
            // by default.
            this.Identity.Id = string.Empty;
            this.Identity.Name = string.Empty;
            this.PropertyCollection = new FieldSystemPropertyCollection();
        }

        #endregion
    }
}
