using System.ServiceModel;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// This component is used to allow CRUD operations on <see cref="FormVariant"/> objects.
    /// </summary>
    [ServiceContract]
    public interface IFormVariantService
    {
        /// <summary>
        /// This operation retrieves the <see cref="FormElements"/> related to a specific <see cref="FormIdentity"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formName">The <see cref="FormExtended"/>'s name.</param>
        /// <returns>
        /// The <see cref="FormElements"/> related to the <see cref="FormExtended"/>.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        FormElements GetFormElements(string sessionId, string formName);

        /// <summary>
        /// This operation adds a <see cref="FormVariant"/> object.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <param name="formName">The <see cref="FormExtended"/>'s name.</param>
        /// <param name="formVariantDescription">The form variant description.</param>
        /// <param name="formElements">The form elements.</param>
        /// <returns>The identity of the new <see cref="FormVariant"/>.</returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        VariantIdentity AddFormVariant(string sessionId, string formVariantName, string formName, string formVariantDescription, FormVariantElements formElements);

        /// <summary>
        /// This operation updates a <see cref="FormVariant"/> object.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <param name="formName">The <see cref="FormExtended"/>'s name.</param>
        /// <param name="newFormVariantName">New name of the form variant.</param>
        /// <param name="formVariantDescription">The form variant description.</param>
        /// <param name="formElements">The form elements.</param>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        void UpdateFormVariant(string sessionId, string formVariantName, string formName, string newFormVariantName, string formVariantDescription, FormVariantElements formElements);

        /// <summary>
        /// This operation retrieves the form variants.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formName">The <see cref="FormExtended"/>'s name.</param>
        /// <returns>
        /// The <see cref="VariantSummary"/> collection.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        VariantSummaryCollection GetFormVariants(string sessionId, string formName);

        /// <summary>
        /// This operation deletes a specific form variant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <param name="formName">The <see cref="FormExtended"/>'s name.</param>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        void DeleteFormVariant(string sessionId, string formVariantName, string formName);

        /// <summary>
        /// This operation retrieves the <see cref="FormVariant"/> object.
        /// May contain Utf8 characters in the FormVariantName and FormName parameters.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <param name="formName">The <see cref="FormExtended"/>'s name.</param>
        /// <returns>
        /// The <see cref="FormVariant"/> object.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormVariant GetFormVariant(string sessionId, string formVariantName, string formName);
    }
}
