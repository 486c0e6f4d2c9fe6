namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Agility.Sdk.Model.Capture.Variant;
    using Agility.Sdk.Model.Forms.FormVariants;
    using DalsaTix.Integration.Common.ErrorHandling;


    /// <summary>
    /// Service contract for form variants, all operations keyed by form name and variant name
    /// rather than by an id. The contract Namespace and Name form part of the wire identity that
    /// WCF puts in SOAP actions and message elements, so changing either one breaks every existing
    /// client proxy and configuration built against this contract. Each operation declares
    /// CustomExceptionDetail as its fault contract, so a client that wants typed fault details
    /// should catch FaultException of that type. Interfaces in WCF cannot overload operation names,
    /// which is why any later variant of a call here would need a new operation name. The expected
    /// flow is to call GetFormElements, fill in the variant data on the returned elements, and then
    /// pass them to AddFormVariant or UpdateFormVariant.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IFormVariantService")]
    public interface IFormVariantService
    {
        /// <summary>
        /// Gets a form's elements.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="formName">The name of the form.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Forms.FormVariants.FormElements"/> instance.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        FormElements GetFormElements(string sessionId, string formName);

        /// <summary>
        /// Adds a form variant.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="formVariantName">The variant name.</param>
        /// <param name="formName">The name of the form.</param>
        /// <param name="formVariantDescription">The variant description.</param>
        /// <param name="formElements">The variant's <see cref="Agility.Sdk.Model.Forms.FormVariants.FormVariantElements"/>.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Capture.Variant.VariantIdentity"/> instance for the newly created variant.</returns>
        /// <remarks>The <paramref name="formElements"/> information can be retrieved by calling 
        /// <see cref="Agility.Sdk.Model.Interfaces.Services.IFormVariantService.GetFormElements(string, string)"/>. Once variant information
        /// has been stored within the various <see cref="Agility.Sdk.Model.Forms.FormVariants.FormVariantElement"/> 
        /// items within the <paramref name="formElements"/> instance, pass that updated collection into the <paramref name="formElements"/>.
        /// parameter of this method.
        /// </remarks>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        VariantIdentity AddFormVariant(string sessionId, string formVariantName, string formName, string formVariantDescription, FormVariantElements formElements);

        /// <summary>
        /// Updates an existing form variant.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="formVariantName">The variant name.</param>
        /// <param name="formName">The name of the form.</param>
        /// <param name="newFormVariantName">The new name of the form variant.</param>
        /// <param name="formVariantDescription">The variant description.</param>
        /// <param name="formElements">The variant's <see cref="Agility.Sdk.Model.Forms.FormVariants.FormVariantElements"/>.</param>
        /// <remarks>The <paramref name="formElements"/> information can be retrieved by calling 
        /// <see cref="Agility.Sdk.Model.Interfaces.Services.IFormVariantService.GetFormElements(string, string)"/>. Once variant information
        /// has been stored within the various <see cref="Agility.Sdk.Model.Forms.FormVariants.FormVariantElement"/> 
        /// items within the <paramref name="formElements"/> instance, pass that updated collection into the <paramref name="formElements"/>.
        /// parameter of this method.
        /// </remarks>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void UpdateFormVariant(string sessionId, string formVariantName, string formName, 
            string newFormVariantName, string formVariantDescription, FormVariantElements formElements);

        /// <summary>
        /// Gets the various form variants associated with a form object.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="formName">The name of the form.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Capture.Variant.VariantSummaryCollection"/> instance.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        VariantSummaryCollection GetFormVariants(string sessionId, string formName);

        /// <summary>
        /// Deletes an existing form variant.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="formVariantName">The form variant name.</param>
        /// <param name="formName">The name of the form.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void DeleteFormVariant(string sessionId, string formVariantName, string formName);

        /// <summary>
        /// Retrieves valid data for the indicated form variant.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="formVariantName">The name of the form variant.</param>
        /// <param name="formName">The name of the form.</param>
        /// <returns>A <see cref="FormVariant"/> instance.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        FormVariant GetFormVariant(string sessionId, string formVariantName, string formName);    
    }
}
