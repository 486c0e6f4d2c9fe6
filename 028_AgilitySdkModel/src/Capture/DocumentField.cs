namespace Agility.Sdk.Model.Capture
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using InnerLibrary = DalsaTix.Core.Model.Capture;

    /// <summary>
    /// Represents a field associated with a document and its value/values.
    /// </summary>
    [DataContract(Name = "DocumentField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentField : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentField>
    {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the DocumentField specification. This is definition of the field that is mounted to one or
        /// many documents.
        /// </summary>
        [DataMember(Name = "FieldDefinition", Order = 0, IsRequired = false)]
        public CaptureField FieldDefinition { get; set; }

        /// <summary>
        /// Gets or sets the runtime field of the document field.
        /// </summary>
        [DataMember(Name = "RuntimeField", Order = 1, IsRequired = false)]
        public object RuntimeField { get; set; }

        #region Implementation of IExtensibleDataObject


        /// <summary>
        /// Gets or sets the Serializable extension data object, used for version negotiation
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Implementation of ICoreModelConvertible
        /// <summary>
        /// FieldDefinition must be set before conversion, because its ConvertToCoreModel is called
        /// on it directly. RuntimeField is passed as it is, without conversion.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentField ConvertToCoreModel()
        {
            return new InnerLibrary.DocumentField
                   {
                       FieldDefinition = this.FieldDefinition.ConvertToCoreModel(), 
                       RuntimeField = this.RuntimeField,
                   };
        }

        /// <summary>
        /// Converts from core-model object.
        /// </summary>
        /// <param name="coreModelObject">The core-model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // RuntimeField is copied first, so if the FieldDefinition step throws, RuntimeField
            // has already been overwritten.
            this.RuntimeField = coreModelObject.RuntimeField;

            // Converts into the existing FieldDefinition instance when one is present, so it keeps
            // its identity; a new instance is created only when none has been set.
            if (this.FieldDefinition == null)
            {
                this.FieldDefinition = new CaptureField();
            }

            this.FieldDefinition.ConvertFromCoreModel(coreModelObject.FieldDefinition);
        }
        #endregion

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnPropertyChanged(string propertyName)
        {
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                changed(this, args);
            }
        }
    }
}
