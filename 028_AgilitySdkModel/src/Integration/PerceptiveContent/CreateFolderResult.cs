namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK create folder result
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "CreateFolderResult")]
    public class CreateFolderResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderResult>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        /// <value>The folder id.</value>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        [DataMember(Name = "ErrorCode", Order = 2, IsRequired = false)]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>The error description.</value>
        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage { get; set; }

        #endregion

        #region IExtensibleDataObject
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// The convert to coremodel.
        /// </summary>
        /// <returns>The core model.</returns>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderResult ConvertToCoreModel()
        {
            // All three fields are copied into a new server-side result. FolderId and the error
            // fields are independent, so any mix of null and set values passes through unchanged.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderResult  
            {
                FolderId = this.FolderId,

                ErrorCode = this.ErrorCode,

                ErrorMessage = this.ErrorMessage,
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderResult coreModelObject)
        {
            // Validation comes first, so a null argument leaves FolderId and the error fields
            // untouched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each field is assigned directly, including nulls. A previous FolderId is overwritten
            // even when the source has none.
            this.FolderId = coreModelObject.FolderId;

            this.ErrorCode = coreModelObject.ErrorCode;

            this.ErrorMessage = coreModelObject.ErrorMessage;
        }
    }
}
