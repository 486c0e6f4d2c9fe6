namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;

    /// <summary>
    /// ExportZipInput
    /// </summary>
    [DataContract(Name = "ExportZipInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportZipInput : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.ExportZipInput>
    {
        /// <summary>
        /// Initializes a new instance of the ExportZipInput class.
        /// </summary>
        public ExportZipInput()
        {
            // The ids default to empty strings, not null, so a request that omits them still
            // converts with non-null ids.
            this.FolderId = string.Empty;
            this.JobId = string.Empty;
            // Defaults to true, and the property has no explicit name, so its member name is used
            // on the wire. A message without this member exports pages and source files.
            this.ExportPagesAndSourceFile = true;
        }

        /// <summary>
        /// Applies the default flag value before deserialization, since the constructor is not run.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.ExportPagesAndSourceFile = true;
        }

        /// <summary>
        /// Gets or sets the FolderId.
        /// </summary>
        /// <value>The FolderId.</value>
        [DataMember(Name = "FolderId", Order = 0, IsRequired = false)]
        public string FolderId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExportFieldDataFormat.
        /// </summary>
        /// <value>The ExportFieldDataFormat.</value>
        [DataMember(Name = "ExportFieldDataFormat", Order = 1, IsRequired = false)]
        public short ExportFieldDataFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the JobId.
        /// </summary>
        /// <value>The JobId.</value>
        [DataMember(Name = "JobId", Order = 2, IsRequired = false)]
        public string JobId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to export pages and source file. Default Value is true.
        /// </summary>
        /// <value>A value indicating whether to export pages and source file.</value>
        [DataMember(IsRequired = false, Order = 3)]
        public bool ExportPagesAndSourceFile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        
        /// <summary>
        /// Convers the data contract object to the respective core object.
        /// </summary>
        /// <returns>Converted object instance as Core Model.</returns>
        public global::DalsaTix.Core.Model.CaptureSolutions.ExportZipInput ConvertToCoreModel()
        {
            return new global::DalsaTix.Core.Model.CaptureSolutions.ExportZipInput()
            {
                // Nothing is validated here. Empty ids and any short format value are copied
                // through as they are.
                FolderId = this.FolderId,
                ExportFieldDataFormat = (global::DalsaTix.Core.Model.Enumerations.ExportCaptureFieldDataFormat)this.ExportFieldDataFormat,
                JobId = this.JobId,
                ExportPagesAndSourceFile = this.ExportPagesAndSourceFile
            };
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.ExportZipInput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FolderId = coreModelObject.FolderId;
            // The enum is narrowed to short for the wire. Values outside the short range would not
            // round-trip.
            this.ExportFieldDataFormat = (short)coreModelObject.ExportFieldDataFormat;
            this.JobId = coreModelObject.JobId;
            this.ExportPagesAndSourceFile = coreModelObject.ExportPagesAndSourceFile;
        }
    }
}
