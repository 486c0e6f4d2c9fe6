/*
 * Base SDK settings type for active import sources, which serializers can resolve to its SMTP or
 * FOIP subtypes. It keeps unknown data-contract members across round trips and gives subclasses a
 * change-notification helper. Its conversions copy no fields: the overload taking a core object
 * only null-checks it and returns that same instance, and the FOIP subclass relies on this before
 * filling in its own values.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreImport = DalsaTix.Core.Model.Capture.Import;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture.Import
{
    /// <summary>
    /// These attributes let both the XML and the data-contract serializers accept the listed
    /// subclasses wherever this type is declared.
    /// </summary>
    [XmlInclude(typeof(SMTPImportSourceSettings))]
    [KnownType(typeof(SMTPImportSourceSettings))]
    [XmlInclude(typeof(FOIPImportSourceSettings))]
    [KnownType(typeof(FOIPImportSourceSettings))]
    [DataContract(Name = "ActiveImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActiveImportSourceSettings : ImportSourceSettings, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreImport.ImportSourceSettings>
    {
        #region public properties

        #region Default Constructors
        public ActiveImportSourceSettings()
        {
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds incoming members the contract does not define, so they can be written back out
        /// unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public override CoreImport.ImportSourceSettings ConvertToCoreModel()
        {
            return null;
        }

        /// <summary>
        /// Subclasses pass in a freshly created core object and cast the returned value back, which
        /// works because the same instance is returned.
        /// </summary>
        public virtual CoreImport.ActiveImportSourceSettings ConvertToCoreModel(CoreImport.ActiveImportSourceSettings coreFormatterObject)
        {
            ArgumentValidator.ValidateForNotNull("coreFormatterObject", coreFormatterObject);

            return coreFormatterObject; ;
        }

        public override void ConvertFromCoreModel(CoreImport.ImportSourceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
        }

        #endregion

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
