namespace Agility.Sdk.Model.Server
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// DataModel for MappedForm
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "MappedForm")]
    public class MappedForm : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.MappedForm>, IExtensibleDataObject
    {
        private FormIdentity targetForm;
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "needed")]
        private string targetUrl;

        // default constructor 
        public MappedForm()
        {
            // These defaults apply only to objects built in code. DataContractSerializer does not
            // run constructors, so a deserialized instance without TargetForm or TargetUrl in the
            // message holds null.
            TargetForm = new FormIdentity()
            {
                Id = string.Empty,
                Name = string.Empty,
                Version = 0
            };
            TargetUrl = string.Empty;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the target form.
        /// </summary>
        /// <value>
        /// The target form.
        /// </value>
        [DataMember(Name = "TargetForm", IsRequired = false, Order = 1)]
        public FormIdentity TargetForm
        {
            get
            {
                return this.targetForm;
            }

            // The event is raised on every assignment, even when the new value equals the old one.
            set
            {
                this.targetForm = value;
                this.OnPropertyChanged("TargetForm");
            }
        }

        /// <summary>
        /// Gets or sets the target URL.
        /// </summary>
        /// <value>
        /// The target URL.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "needed")]
        [DataMember(Name = "TargetUrl", IsRequired = false, Order = 1)]
        public string TargetUrl
        {
            get
            {
                return this.targetUrl;
            }

            set
            {
                this.targetUrl = value;
                this.OnPropertyChanged("TargetUrl");
            }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        /// <returns>A reference to an object that stores any extra data that may be added.</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The converted core model object.
        /// </returns>
        public virtual DalsaTix.Core.Model.Server.MappedForm ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.MappedForm returnValue = new DalsaTix.Core.Model.Server.MappedForm();

            // A null TargetForm is skipped, and the core object keeps whatever its own constructor
            // set.
            if (this.TargetForm != null)
            {
                returnValue.TargetForm = this.TargetForm.ConvertToCoreModel();
            }

            // The URL is copied as a plain string with no format check. Null and empty strings
            // pass through.
            returnValue.TargetUrl = this.TargetUrl;
            return returnValue;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Server.MappedForm coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.TargetUrl = coreModelObject.TargetUrl;

            // A fresh identity always replaces the old one, so a reference a caller still holds is
            // never modified. The setter raises PropertyChanged before the values are filled in,
            // so a listener sees an unfilled identity at that point.
            this.TargetForm = new FormIdentity();
            this.TargetForm.ConvertFromCoreModel(coreModelObject.TargetForm);
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave a null handler.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
