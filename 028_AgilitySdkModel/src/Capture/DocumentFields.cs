using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    ///<summary>
    /// DocumentFields
    ///</summary>
    [DataContract(
        Name = "DocumentFields",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFields : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentFields>
    {
        ///<summary>
        /// Constructor
        ///</summary>
        public DocumentFields()
        {
            // A fresh object converts with an empty DocumentId rather than null.
            // DataContractSerializer does not run this constructor, so a deserialized instance
            // with no DocumentId element keeps null.
            DocumentId = string.Empty;
        }

        /// <summary>
        /// OnPropertyChanged
        /// Occurs when a class property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The Name and Order values fix the element name and position in the serialized contract.
        /// IsRequired = false lets a message without this element deserialize.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        [DataMember(Name = "ReturnedDocumentFields", Order = 2, IsRequired = false)]
        public RuntimeFieldCollection ReturnedDocumentFields { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentFields> Members

        /// <summary>
        /// Converts this model to its core object representation
        /// </summary>
        /// <returns>Core DocumentFields object</returns>
        public DalsaTix.Core.Model.Capture.DocumentFields ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentFields
                                  {
                                      DocumentId = DocumentId                                      
                                  };

            // With no returned fields, nothing is added and the core collection stays as the core
            // constructor left it.
            if (ReturnedDocumentFields != null)
            {
                // Items are appended to the collection the core object already holds, not assigned
                // as a new collection.
                foreach (var item in ReturnedDocumentFields.ConvertToCoreModel())
                {
                    coreModelObject.ReturnedDocumentFields.Add(item);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// Sets the properties of this class using information from the 
        /// corresponding core object 
        /// </summary>
        /// <param name="coreModelObject">Core DocumentFields object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentFields coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DocumentId = coreModelObject.DocumentId;

            // A null core collection leaves ReturnedDocumentFields at its current value instead of
            // clearing it.
            if (coreModelObject.ReturnedDocumentFields != null)
            {
                ReturnedDocumentFields = new RuntimeFieldCollection();
                ReturnedDocumentFields.ConvertFromCoreModel(coreModelObject.ReturnedDocumentFields);
            }           
        }

        #endregion

        #region OnPropertyChanged Method

        /// <summary>
        /// Called when a property changed.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property that changed.
        /// </param>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed on another thread
            // between the check and the call cannot cause a null dereference.
            var currentEventHandler = PropertyChanged;

            if (currentEventHandler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                currentEventHandler(this, args);
            }
        }

        #endregion

    }
}
