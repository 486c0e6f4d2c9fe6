namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents data on whether or not a form was built as well as any error messages.
    /// </summary>
    [DataContract(Name = "BuildFormResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildFormResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormResult>
    {
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        [DataMember(Name = "ErrorMessage", IsRequired = false, Order = 1)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BuildFormResult"/> is created.
        /// </summary>
        /// <value>
        ///   <c>true</c> if created; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "DesktopFormExists", IsRequired = false, Order = 2)]
        public bool DesktopFormExists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BuildFormResult"/> is MFP.
        /// </summary>
        /// <value>
        ///   <c>true</c> if MFP; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is known keyword in this context")]
        [DataMember(Name = "MFPFormExists", IsRequired = false, Order = 3)]
        public bool MFPFormExists { get; set; }

        /// <summary>
        /// Gets or sets the name of the form.
        /// </summary>
        /// <value>
        /// The name of the form.
        /// </value>
        [DataMember(Name = "FormName", IsRequired = false, Order = 4)]
        public string FormName { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of BuildFormResult.
        /// </returns>
        public DalsaTix.Core.Model.Forms.BuildForms.BuildFormResult ConvertToCoreModel()
        {
            // Only the four data members are copied. ExtensionData, which keeps unknown elements
            // from a newer sender, stays on this contract and does not reach the core model.
            return new DalsaTix.Core.Model.Forms.BuildForms.BuildFormResult()
            {
                ErrorMessage = this.ErrorMessage,
                FormName = this.FormName,
                DesktopFormExists = this.DesktopFormExists,
                MFPFormExists = this.MFPFormExists
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormResult coreModelObject)
        {
            // A null source is rejected before any field is read, so a null input never leaves
            // this object half copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Values are copied one to one with no trimming or defaulting, so a null ErrorMessage
            // or FormName stays null.
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.FormName = coreModelObject.FormName;
            this.DesktopFormExists = coreModelObject.DesktopFormExists;
            this.MFPFormExists = coreModelObject.MFPFormExists;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread after the
            // null check cannot lead to a call on null. The auto-properties of this class never
            // call this method, so its own setters raise no PropertyChanged.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
