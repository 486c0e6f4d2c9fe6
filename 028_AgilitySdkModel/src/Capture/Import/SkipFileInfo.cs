namespace Agility.Sdk.Model.Capture.Import
{
	using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Model.Interfaces.CoreModelConversion;

	/// <summary>
    /// This class represents the SkipFileInfo
    /// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkipFileInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.SkipFileInfo>
	{
        /// <summary>
        /// All members keep their type defaults: null extension, 0 operator, 0 size.
        /// </summary>
        public SkipFileInfo() { }
        
        /// <summary>
        /// Returns the FileExtension
        /// </summary>
        [DataMember(Name = "FileExtension", Order = 0, IsRequired = false)]
        public string FileExtension { get; set; }

        /// <summary>
        /// Gets or sets the OperatorValue
        /// </summary>
        [DataMember(Name = "OperatorValue", Order = 1, IsRequired = false)]
        public short OperatorValue { get; set; }

        /// <summary>
        /// Gets or sets the Size
        /// </summary>
        [DataMember(Name = "Size", Order = 2, IsRequired = false)]
        public long Size { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.SkipFileInfo> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.SkipFileInfo ConvertToCoreModel()
        {
            // OperatorValue is cast to the enum without a range check. Any short value, including
            // an undefined one, passes through unchanged, and the reverse cast below returns the
            // same number.
            return new DalsaTix.Core.Model.Capture.Import.SkipFileInfo()
            {
                FileExtension = this.FileExtension,
                OperatorValue = (DocumentConversionOperatorType)this.OperatorValue,
                Size = this.Size,
            };
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.SkipFileInfo coreModelObject)
        {
            // Throws on null before any member is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.FileExtension = coreModelObject.FileExtension;
            this.OperatorValue = (short)coreModelObject.OperatorValue;
            this.Size = coreModelObject.Size;
        }
        #endregion
    }
}
