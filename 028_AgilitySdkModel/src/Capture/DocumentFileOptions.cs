namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the export options for a document when generating a export file using ExportDocuments
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentFileOptions")]
    public class DocumentFileOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentFileOptions>
    {
        /// <summary>
        /// Format in which the document should be exported
        /// </summary>
        [DataMember(Name = "FileType", Order = 0, IsRequired = false)]
        public string FileType
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates which annotations are included in the pages of the exported document. This option is only applicable for certain formats (e.g. Tiff, Jpeg)
        /// </summary>
        [DataMember(Name = "IncludeAnnotations", Order = 1, IsRequired = false)]
        public short IncludeAnnotations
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
        /// Convert from DocumentFileOptions to DalsaTix.Core.Model.Capture.DocumentFileOptions
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Capture.DocumentFileOptions</returns>
        public DalsaTix.Core.Model.Capture.DocumentFileOptions ConvertToCoreModel()
        {
            // The allowed values come from the core enum on every call, so members added to it
            // become valid here without further change. Each member is cast to short, so the
            // enum's values must fit in a short.
            var possibleValues = Array.ConvertAll(
                (DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption[])Enum.GetValues(typeof(DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption)),
                item => (short)item);

            // Validation must come before the cast below, because casting a short to an enum
            // accepts any number, including ones the enum does not define.
            Agility.Common.Validation.ArgumentValidator.ValidateAgainstPossibleValues<short>("IncludeAnnotations", this.IncludeAnnotations, possibleValues);

            DalsaTix.Core.Model.Capture.DocumentFileOptions coreModelObject = new DalsaTix.Core.Model.Capture.DocumentFileOptions
            {
                FileType = this.FileType,
                IncludeAnnotations = (DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption)this.IncludeAnnotations
            };
            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Capture.DocumentFileOptions to DocumentFileOptions
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Capture.DocumentFileOptions</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentFileOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.FileType = coreModelObject.FileType;
            // The reverse direction does no validation and casts the core enum straight back to
            // short.
            this.IncludeAnnotations = (short)coreModelObject.IncludeAnnotations;
        }
    }
}
