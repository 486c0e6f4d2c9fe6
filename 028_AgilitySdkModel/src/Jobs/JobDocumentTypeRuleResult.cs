using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Gets whether rules related to the documents pages attached to a job have successfully completed
    /// </summary>
    [DataContract(Name = "JobDocumentTypeRuleResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentTypeRuleResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobDocumentTypeRuleResult>
    {
        /// <summary>
        /// Constructor for the class <see cref="JobDocumentTypeRuleResult"/>.
        /// </summary>
        public JobDocumentTypeRuleResult()
        {
            // Defaults are set in one place: an empty, non-null DocumentTypeId and a false Result.
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Gets or sets <see cref="DocumentTypeId"/>.
        /// </summary>
        /// <remarks>Name, that is used in context of this object.</remarks>
        [DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets <see cref="Result"/>.
        /// </summary>
        /// <remarks>parameter Name, that is used in context of this object.</remarks>
        [DataMember(Name = "Result", Order = 2, IsRequired = false)]
        public bool Result { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Gets or sets <see cref="ExtensionDataObject"/>.
        /// </summary>
        /// <remarks>Not Used.</remarks>       
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts SDK Model <see cref="JobDocumentTypeRuleResult"/> to Core Model <see cref="JobDocumentTypeRuleResult"/>.
        /// </summary>
        /// <returns>Core Model object representation.</returns>
        public DalsaTix.Core.Model.Jobs.JobDocumentTypeRuleResult ConvertToCoreModel()
        {
            // Both members are a string and a bool, so they copy directly with no null handling. A
            // null DocumentTypeId passes through as null.
            var jobDocumentTypeDocumentRuleResult = new DalsaTix.Core.Model.Jobs.JobDocumentTypeRuleResult()
            {
                DocumentTypeId = DocumentTypeId,
                Result = Result
            };
            return jobDocumentTypeDocumentRuleResult;
        }

        /// <summary>
        /// Converts Core Model <see cref="JobDocumentTypeRuleResult"/> to SDK Model <see cref="JobDocumentTypeRuleResult"/>.
        /// </summary>
        /// <param name="coreModelObject">Core Model object representation.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobDocumentTypeRuleResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Null checks on the members are not needed, because neither conversion dereferences
            // them.
            DocumentTypeId = coreModelObject.DocumentTypeId;
            Result = coreModelObject.Result;
        }

        private void Initialize()
        {
            // DataContractSerializer does not run constructors. An incoming message without
            // DocumentTypeId therefore leaves it null, despite this default.
            DocumentTypeId = string.Empty;
            // False is also the default for bool. It is set explicitly so that all defaults sit in
            // Initialize.
            Result = false;
        }

        #endregion
    }
}
