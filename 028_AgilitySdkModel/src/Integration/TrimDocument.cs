namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using System.ComponentModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Holds a document as raw bytes, with its type and title.
    /// </summary>
    [DataContract(Name = "TrimDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TrimDocument : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.TrimDocument>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TrimDocument class.
        /// </summary>
        public TrimDocument()
        {
        }

        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both conversions pass the same array reference. Changing its bytes after a conversion
        /// therefore shows in both objects.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required")]
        [DataMember(Name = "DocumentStream", Order = 1, IsRequired = false)]
        public byte[] DocumentStream { get; set; }

        /// <summary>
        /// Gets or sets the DocumentType.
        /// </summary>        
        [DataMember(Name = "DocumentType", Order = 2, IsRequired = false)]
        public string DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>        
        [DataMember(Name = "Title", Order = 3, IsRequired = false)]
        public string Title { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or Sets the ExtensionData.
        /// </summary>
        /// <value>Represents the extension data object value.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members this contract does not define, so they are sent back again rather than
            // lost.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        #endregion


        #region Convert to Core Model
        /// <summary>
        /// This method is used to convert SDK Model to CoreModel. 
        /// This converts  Integration Trim Document 
        /// </summary>
        /// <returns>
        /// Instance of C# Model
        /// </returns>
        public DalsaTix.Core.Model.Integration.TrimDocument ConvertToCoreModel()
        {
            // DocumentStream is passed through unchecked, so a null or empty array reaches the
            // core model as it is.
            return new DalsaTix.Core.Model.Integration.TrimDocument
            {
                DocumentStream = this.DocumentStream,
                Title = this.Title,
                DocumentType = this.DocumentType
            };
        }
        #endregion

        #region Convert from Core Model

        /// <summary>
        /// To convert core to SDK model.
        /// This method converts input from core model(Server side object) 
        /// to Data contract model (SDK Object)
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object. 
        /// It should not be null.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.TrimDocument
            coreModelObject)
        {
            // Rejects a null source before any field is copied, so a failed call leaves this
            // object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DocumentStream = coreModelObject.DocumentStream;
            this.Title = coreModelObject.Title;
            this.DocumentType = coreModelObject.DocumentType;
        }
        #endregion

        /// <summary>
        /// This method is used to update the property value.
        /// </summary>        
        /// <param name="propertyName">Name of the Property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
