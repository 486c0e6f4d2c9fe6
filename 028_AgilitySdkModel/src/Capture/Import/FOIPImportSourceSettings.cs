/*
 * Maps FOIP import source settings between the SDK contract and the core model, carrying only
 * Extension and NormalizeImages in each direction. Going to core, it creates a new core FOIP
 * object and routes it through the base overload, which only null-checks it, before copying the
 * two values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreImport = DalsaTix.Core.Model.Capture.Import;

namespace Agility.Sdk.Model.Capture.Import
{

    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FOIP", Justification = "Ok")]
    [DataContract(Name = "FOIPImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FOIPImportSourceSettings : Agility.Sdk.Model.Capture.Import.ActiveImportSourceSettings, ICoreModelConvertible<CoreImport.ImportSourceSettings>
    {
        public FOIPImportSourceSettings()
        { 
        }

        /// <summary>
        /// This member is optional in incoming data; when it is absent, the property stays null and
        /// null is copied to the core object.
        /// </summary>
        [DataMember(Name = "Extension", Order = 1, IsRequired = false)]
        public string Extension { get; set; }

        public override CoreImport.ImportSourceSettings ConvertToCoreModel()
        {
            CoreImport.FOIPImportSourceSettings coreFormatterObject = new CoreImport.FOIPImportSourceSettings();
            // The base overload returns the same instance, so this cast succeeds and the values
            // set below land on the object that is returned.
            coreFormatterObject = (CoreImport.FOIPImportSourceSettings)this.ConvertToCoreModel(coreFormatterObject);

            coreFormatterObject.Extension = this.Extension;
            coreFormatterObject.NormalizeImages = this.NormalizeImages;
            return coreFormatterObject;
        }

        public override void ConvertFromCoreModel(CoreImport.ImportSourceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A core object of any other settings type makes this cast throw InvalidCastException
            // before any value is copied.
            CoreImport.FOIPImportSourceSettings coreFormatterObject = (CoreImport.FOIPImportSourceSettings)coreModelObject;

            this.Extension = coreFormatterObject.Extension;
            this.NormalizeImages = coreFormatterObject.NormalizeImages;

        }
    }
}
