using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a job meta field and its position in the job details section.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="MetaFieldDetails")]
    public class MetaFieldDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.MetaFieldDetails>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        
        #region Service Model

        /// <summary>
        /// Gets or sets the field name.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="FieldName")]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="FieldType")]
        public short FieldType { get; set; }

        /// <summary>
        /// Gets or sets the field position in the Job Details section.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name="FieldPosition")]
        public short FieldPosition { get; set; }

        #endregion

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        
        
        #region ICoreModelConvertible<MetaFieldDetails> Members

        /// <inheritdoc />
        public DalsaTix.Core.Model.Jobs.MetaFieldDetails ConvertToCoreModel()
        {
            // All three fields are copied as they are. FieldPosition is not checked for range or
            // duplicates here.
            return new DalsaTix.Core.Model.Jobs.MetaFieldDetails()
            {
                FieldName = FieldName,
                FieldType = FieldType,
                FieldPosition = FieldPosition
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.MetaFieldDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            FieldName = coreModelObject.FieldName;
            FieldType = coreModelObject.FieldType;
            FieldPosition = coreModelObject.FieldPosition;
        }

        #endregion

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public MetaFieldDetails()
        {

        }
    }
}
