using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a FieldSystemProperty in the SDK model.
    /// </summary>
    [DataContract(Name = "FieldSystemProperty", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldSystemProperty : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldSystemProperty>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldSystemProperty class.
        /// </summary>
        public FieldSystemProperty()
        {
            // The parameterless constructor leaves Value null.
            this.SystemFieldIdentity = new FieldSystemPropertyIdentity();
        }

        /// <summary>
        /// Creates a new instance of the FieldSystemProperty class. 
        /// </summary>
        /// <param name="runtimeFieldIdentity">The runtime field identity value.</param>
        /// <param name="value">The field value.</param>
        public FieldSystemProperty(FieldSystemPropertyIdentity runtimeFieldIdentity, object value)
        {
            // The identity is stored as passed and may be null. ConvertToCoreModel allows for
            // that.
            this.SystemFieldIdentity = runtimeFieldIdentity;
            this.Value = value;
        }

        /// <summary>
        /// Creates a new instance of the FieldSystemProperty class. 
        /// </summary>
        /// <param name="fieldId">Field ID.</param>
        /// <param name="value">Field value.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        public FieldSystemProperty(string fieldId, object value = null)
        {
            // Only the ID is set, and Name stays null.
            this.SystemFieldIdentity = new FieldSystemPropertyIdentity();
            this.SystemFieldIdentity.Id = fieldId;
            this.Value = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the system field identity. 
        /// </summary>        
        [DataMember(Name = "FieldIdentity", Order = 1, IsRequired = false)]
        public FieldSystemPropertyIdentity SystemFieldIdentity { get; set; }

        /// <summary>
        /// Gets the value of the field.
        /// </summary>        
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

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
        public DalsaTix.Core.Model.Capture.FieldSystemProperty ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.FieldSystemProperty field = new DalsaTix.Core.Model.Capture.FieldSystemProperty();
            // A null identity is skipped, and the core model's identity is left as this method
            // found it.
            if (SystemFieldIdentity != null) { field.SystemFieldIdentity = this.SystemFieldIdentity.ConvertToCoreModel(); }
            // Value is typed object, so DataContractSerializer writes its runtime type into the
            // message. Primitive types work, but other types must be known to the serializer or
            // the message cannot be written. The same reference is handed to the core model.
            field.Value = this.Value;
            
            return field;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldSystemProperty coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SystemFieldIdentity = null;
            if (coreModelObject.SystemFieldIdentity != null)
            {
                this.SystemFieldIdentity = new FieldSystemPropertyIdentity();
                this.SystemFieldIdentity.ConvertFromCoreModel(coreModelObject.SystemFieldIdentity);
            }

            this.Value = coreModelObject.Value;
        }
        #endregion
    }
}
