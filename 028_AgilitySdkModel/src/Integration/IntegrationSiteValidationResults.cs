namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The results of validating an integration site.
    /// </summary>
    [DataContract(Name = "IntegrationSiteValidationResults", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteValidationResults : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationSiteValidationResults>
    {
        #region data
        /// <summary>
        /// These initializers do not run when the serializer creates the object. A message that
        /// omits IsValidSite yields false, and one that omits ErrorSummery yields null.
        /// </summary>
        private bool isValidSite = true;
        /// <summary>
        /// "ErrorSummery" is the element name on the wire. Renaming the property keeps the
        /// contract, but changing the Name in the attribute breaks existing clients.
        /// </summary>
        private string errorSummary = string.Empty;

        #endregion

        #region properties
        /// <summary>
        /// Gets or sets a value indicating whether the integration site is valid.
        /// </summary>
        [DataMemberAttribute(Name = "IsValidSite", Order = 1, IsRequired = false)]
        public bool IsValidSite
        {
            get
            {
                return this.isValidSite;
            }

            set
            {
                this.isValidSite = value;
            }
        }

        /// <summary>
        /// Gets or sets the error summary.
        /// </summary>
        [DataMemberAttribute(Name = "ErrorSummery", Order = 2, IsRequired = false)]
        public string ErrorSummery
        {
            get
            {
                return this.errorSummary;
            }

            set
            {
                this.errorSummary = value;
            }
        }

        /// <summary>
        /// Gets or sets ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        /// <summary>
        /// Convert to core object.
        /// </summary>
        /// <returns>The core model of this object.</returns>
        public DalsaTix.Core.Model.Integration.IntegrationSiteValidationResults ConvertToCoreModel()
        {
            // Both values are copied as they are. A null summary stays null.
            return new DalsaTix.Core.Model.Integration.IntegrationSiteValidationResults
            {
                IsValidSite = this.IsValidSite,
                ErrorSummery = this.ErrorSummery
            };
        }

        /// <summary>
        /// Converts core validation results into an sdk object.
        /// </summary>
        /// <param name="coreModelObject">The core model validation results.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationSiteValidationResults coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws on null before either member is changed.
            this.IsValidSite = coreModelObject.IsValidSite;
            this.ErrorSummery = coreModelObject.ErrorSummery;
        }
    }
}
