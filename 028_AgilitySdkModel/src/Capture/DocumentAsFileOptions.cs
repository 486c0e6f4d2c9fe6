namespace Agility.Sdk.Model.Capture
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Allows to specify that a specific document should be exported as a file
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentAsFileOptions")]
    public class DocumentAsFileOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentAsFileOptions>
    {
        /// <summary>
        /// Describes where the export file should be created 
        /// </summary>
        [DataMember(Name = "FileLocation", Order = 0, IsRequired = false)]
        public string FileLocation
        {
            // None of these strings is checked. Null or empty values pass unchanged into and out
            // of the core model.
            get;
            set;
        }

        /// <summary>
        /// Name of the exported file
        /// </summary>
        [DataMember(Name = "FileName", Order = 1, IsRequired = false)]
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Type of file in which the document should be exported
        /// </summary>
        [DataMember(Name = "FileType", Order = 2, IsRequired = false)]
        public string FileType
        {
            get;
            set;
        }

        /// <summary>
        /// Extension data object
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convert from DocumentAsFileOptions to DalsaTix.Core.Model.Capture.DocumentAsFileOptions
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Capture.DocumentAsFileOptions</returns>
        public DalsaTix.Core.Model.Capture.DocumentAsFileOptions ConvertToCoreModel()
        {
            // Unlike DocumentFileOptions, no value is validated before conversion, so FileType can
            // be any text.
            DalsaTix.Core.Model.Capture.DocumentAsFileOptions coreModelObject = new DalsaTix.Core.Model.Capture.DocumentAsFileOptions
            {
                FileLocation = this.FileLocation,
                FileName = this.FileName,
                FileType = this.FileType
            };
            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Capture.DocumentAsFileOptions to DocumentAsFileOptions
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Capture.DocumentAsFileOptions</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentAsFileOptions coreModelObject)
        {
            // The argument is checked before any property is read from it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.FileLocation = coreModelObject.FileLocation;
            this.FileName = coreModelObject.FileName;
            this.FileType = coreModelObject.FileType;
        }
    }
}
