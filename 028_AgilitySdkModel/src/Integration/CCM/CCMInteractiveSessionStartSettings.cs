using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Configuration settings required to start an interactive session.
    /// </summary>
    [DataContract(Name = "CCMInteractiveSessionStartSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMInteractiveSessionStartSettings
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CCMInteractiveSessionStartSettings class.
        /// </summary>
        public CCMInteractiveSessionStartSettings()
        {
        }

        #endregion Constructors

        #region INotifyPropertyChanged members

        /// <summary>
        /// Notifies when a property has changed within the object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region Properties

        /// <summary>
        /// This collection stays null until assigned or until ConvertFromCoreModel creates it.
        /// ConvertToCoreModel enumerates it, so it must be set first.
        /// </summary>
        private CCMDocumentFormConfigurationCollection documentsConfiguration;

        /// <summary>
        /// A collection of all the documents that will have an affinity form rendered.
        /// </summary>
        [DataMember(Name = "DocumentsConfiguration", Order = 1, IsRequired = false)]
        public CCMDocumentFormConfigurationCollection DocumentsConfiguration
        {
            get
            {
                return this.documentsConfiguration;
            }

            set
            {
                this.documentsConfiguration = value;
                this.OnPropertyChanged("DocumentsConfiguration");
            }
        }
        #endregion Properties

        #region ICoreModelConvertible methods

        public DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionStartSettings ConvertToCoreModel()
        {
            var obj = new DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionStartSettings();

            // Each document is converted and appended in enumeration order, so the core collection
            // keeps the SDK order.
            foreach (var doc in this.DocumentsConfiguration)
            {
                var coreDocFormObj = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration();
                coreDocFormObj = doc.ConvertToCoreModel();

                obj.DocumentsConfiguration.Add(coreDocFormObj);
            }

            return obj;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionStartSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (this.documentsConfiguration == null)
            {
                this.documentsConfiguration = new CCMDocumentFormConfigurationCollection();
            }

            // The core documents are loaded into the existing collection instead of replacing it.
            // The setter is not called, so no PropertyChanged is raised for
            // DocumentsConfiguration.
            this.DocumentsConfiguration.ConvertFromCoreModel(coreModelObject.DocumentsConfiguration);
        }
        #endregion ICoreModelConvertible methods
        #region Protected methods

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName"> PropertyName</param>

        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a concurrent unsubscribe cannot null the delegate between the
            // check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion Protected methods
    }
}
