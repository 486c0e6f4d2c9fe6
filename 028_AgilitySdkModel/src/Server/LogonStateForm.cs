using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Forms;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Represents a form to display for a given logon state.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LogonStateForm : INotifyPropertyChanged, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.LogonStateForm>, System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        /// Backing fields so both setters can raise PropertyChanged.
        /// </summary>
        private FormIdentity targetForm;
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification="needed")]
        private string targetUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogonStateForm" /> class.
        /// </summary>
        public LogonStateForm() {
            // Starts with an empty form identity and an empty URL rather than nulls, so a new
            // object converts with a non-null TargetForm. Deserialization skips this constructor.
            this.TargetForm = new FormIdentity() { Id = string.Empty, Name = string.Empty, Version = 0 };
            this.TargetUrl = string.Empty;
        }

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
                return targetForm;
            }
            set
            {
                targetForm = value;
                this.OnPropertyChanged("TargetForm");
            }
        }

        /// <summary>
        /// Gets or sets the target URL.
        /// </summary>
        /// <value>
        /// The target URL.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification="needed")]
        [DataMember(Name = "TargetUrl", IsRequired = false, Order = 1)]
        public string TargetUrl
        {
            get
            {
                return targetUrl;
            }
            set
            {
                targetUrl = value;
                this.OnPropertyChanged("TargetUrl");
            }
        }

        /// <summary>
        /// Indicates the form settings being updated
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Handlers run synchronously on the thread that set the property, and setting the same
            // value still notifies.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// <see cref="IExtensibleDataObject"/>
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to coremodel.
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Server.LogonStateForm ConvertToCoreModel()
        {
            var coreLogonStateForm = new DalsaTix.Core.Model.Server.LogonStateForm();

            // A null TargetForm leaves the core form unset; TargetUrl is copied whether or not it
            // is null.
            if (this.TargetForm != null)
            {
                coreLogonStateForm.TargetForm = TargetForm.ConvertToCoreModel();
            }
            coreLogonStateForm.TargetUrl = this.TargetUrl;

            return coreLogonStateForm;
        }

        /// <summary>
        /// Converts from coremodel.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LogonStateForm coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // TargetUrl is set first, so its PropertyChanged fires before TargetForm's.
            this.TargetUrl = coreModelObject.TargetUrl;

            // Always replaced with a fresh FormIdentity rather than filled in place, which raises
            // PropertyChanged so bound views pick up the new object; references to the old one
            // stop tracking this form.
            this.TargetForm = new Forms.FormIdentity();
            this.TargetForm.ConvertFromCoreModel(coreModelObject.TargetForm);
        }
    }
}
