using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Identity for a DocumentObject
    /// </summary>
    [DataContract(
        Name = "DocumentIdentity2",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentIdentity2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentIdentity>
    {
        /// <summary>
        /// The backing field lets the setter raise PropertyChanged on each assignment.
        /// </summary>
        private string documentId;		

        /// Default Constructor
        public DocumentIdentity2()
        { }

        /// <summary>
        /// OnPropertyChanged
        /// Occurs when a class property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// ID of the document
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId
        {
            get { return documentId; }
            set
            {
                documentId = value;
                // The event is raised on every set, including one with an unchanged value and the
                // one made by ConvertFromCoreModel.
                OnPropertyChanged("DocumentId");
            }
        }
        
        #region IExtensibleDataObject Members

		/// <summary>
		/// Gets or sets the structure that contains extra data.
		/// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
               
        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentIdentity> Members

		/// <summary>
		/// Converts this model to its core object representation
		/// </summary>
		/// <returns>Core Agility DocumentIdentity object</returns>
		public DalsaTix.Core.Model.Capture.DocumentIdentity ConvertToCoreModel()
		{
			var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentIdentity
            {
			    DocumentId = DocumentId
			};
            return coreModelObject; 
		}

		/// <summary>
		/// Sets the properties of this class using information from the 
		/// corresponding core object 
		/// </summary>
		/// <param name="coreModelObject">Core Agility DocumentIdentity object</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentIdentity coreModelObject)
		{
		    // A null argument is rejected before DocumentId is touched, so no change event fires.
		    ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
		    // This goes through the property setter, so converting from the core object raises
		    // PropertyChanged for DocumentId.
		    DocumentId = coreModelObject.DocumentId;
		}

        #endregion

        #region OnPropertyChanged Method

        /// <summary>
        /// Called when a property is changed
        /// </summary>
        /// <param name="propertyName">
        /// Name of the property that was changed
        /// </param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe on another thread between
            // the check and the call cannot null it.
            PropertyChangedEventHandler currentEventHandler = PropertyChanged;
            if(currentEventHandler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                currentEventHandler(this, args); 
            }
        }

        #endregion
    }
}
