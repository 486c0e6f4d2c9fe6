using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Garrotix
{
    /// <summary>
    /// Defines a recipient of a garrotix document
    /// </summary>
    [DataContract(Name = "DocumentRecipient", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentRecipient : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.DocumentRecipient>
    {
        /// <summary>
        /// Data members are ordered 1 to 6 on the wire. ExtensionData preserves members this
        /// version does not know. There is no constructor setup, so EmailAddress and DisplayName
        /// start null, whether the instance is built in code or deserialized.
        /// </summary>
        private bool optional;

        /// <summary>
        /// Initializes a new virgin instance of the <see cref="DocumentRecipient"/> class.
        /// </summary>
        public DocumentRecipient()
        {
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>
        /// The email address.
        /// </value>
        [DataMember(Name = "EmailAddress", Order = 3, IsRequired = false)]
        public PropertyValueSource EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DocumentRecipient"/> is optional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if optional; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "Optional", Order = 4, IsRequired = false)]
        public bool Optional
        {
            get
            {
                return optional;
            }
            set
            {
                optional = value;
                OnPropertyChanged("Optional");
            }
        }

        /// <summary>
        /// Gets or sets the role type.
        /// </summary>
        /// <value>
        /// The role type.
        /// </value>
        [DataMember(Name = "RoleType", Order = 5, IsRequired = false)]
        public short RoleType { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        [DataMember(Name = "DisplayName", Order = 6, IsRequired = false)]
        public PropertyValueSource DisplayName { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets an <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
        #region ICoreModelConvertible<DocumentRecipient> Members

        /// <summary>
        /// Converts the SDK model object to a core model object.
        /// </summary>
        /// <returns>Core model object.</returns>
        public DalsaTix.Core.Model.Integration.Garrotix.DocumentRecipient ConvertToCoreModel()
        {
            // Builds a new core recipient. A null EmailAddress or DisplayName leaves the matching
            // core member at its starting value.
            var result = new DalsaTix.Core.Model.Integration.Garrotix.DocumentRecipient();

            result.Name = this.Name;
            result.Id = this.Id;
            if (EmailAddress != null)
            {
                result.EmailAddress = EmailAddress.ConvertToCoreModel();
            }
            result.Optional = this.Optional;
            // The explicit cast does no range check. Any short passes through unchanged, including
            // one that matches no SignDocRecipientRoleType member; for example, 99 becomes
            // (SignDocRecipientRoleType)99.
            result.RoleType = RoleType;
            if (DisplayName != null)
            {
                result.DisplayName = DisplayName.ConvertToCoreModel();
            }

            return result;
        }

        /// <summary>
        /// Converts the core model object into the current SDK model object
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.DocumentRecipient coreModelObject)
        {
            // Name, Id, Optional and RoleType are always overwritten. EmailAddress and DisplayName
            // are replaced only when the core values are non-null; otherwise the current ones
            // stay.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Name = coreModelObject.Name;
            Id = coreModelObject.Id;
            if (coreModelObject.EmailAddress != null)
            {
                // A new PropertyValueSource is created on each conversion, so any instance
                // assigned earlier is replaced, not updated.
                this.EmailAddress = new PropertyValueSource();
                this.EmailAddress.ConvertFromCoreModel(coreModelObject.EmailAddress);
            }
            Optional = coreModelObject.Optional;
            // The role goes back through its numeric value. The two sides correspond one to one
            // only for values that fit in a short.
            RoleType = (short)coreModelObject.RoleType;
            if (coreModelObject.DisplayName != null)
            {
                this.DisplayName = new PropertyValueSource();
                this.DisplayName.ConvertFromCoreModel(coreModelObject.DisplayName);
            }
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="E:PropertyChange" /> event if the passed name is valid
        /// property name.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propertyName", Justification = "temp")]
        protected void OnPropertyChanged(string propertyName)
        {
        }
    }
}
