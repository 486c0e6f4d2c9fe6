/*
 * Exposes form-variant operations over WCF by forwarding each request to a core form-variant
 * service: reading a form's elements, listing its variants, and adding, updating, deleting or
 * fetching one variant. Each method checks its required string arguments and then creates its own
 * core channel factory inside a using block, so the factory is disposed when the call ends. It
 * converts SDK element objects to core objects on the way in, makes one core call, and copies any
 * result into a new SDK object with ConvertFromCoreModel. Any exception, validation failures
 * included, goes through ExceptionHandler.ProcessExceptionAsFault, and the object it returns is
 * what gets thrown.
 */
namespace Agility.Sdk.Services
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ServiceModel;
  using System.ServiceModel.Activation;

  using Agility.Common.Validation;
  using DalsaTix.Common.CustomAttributes;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Core.Model;
  using Agility.Sdk.Model;
  using Agility.Sdk.Model.Capture.Variant;
  using Agility.Sdk.Model.Forms.FormVariants;
  using Agility.Sdk.Model.Interfaces.Services;
  using AgiServerFormVariantModel = DalsaTix.Core.Model.Capture;
  using AgiServerModelFactories = DalsaTix.Core.Model.Factories;
  using CoreServiceInterfaces = DalsaTix.Core.Model.Interfaces.Services;

  /// <summary>
  /// It is a form variant service to handle form variant related functionalities
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class FormVariantService : DefaultSdkServiceBehavior, IFormVariantService
  {
    /// <summary>
    /// Method    : GetFormElements
    /// <para>Description : This method returns the form elements</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="formName">Form Name</param>
    /// <returns>Sdk form elements</returns>
    public FormElements GetFormElements(string sessionId, string formName)
    {
      // The SDK result is created before the try so that ConvertFromCoreModel can fill it in
      // place. It is returned only when every step succeeds, because any exception leaves the
      // method through the catch.
      FormElements formElements = new FormElements();
      // Validation sits inside the try, so a null or empty formName reaches the caller through the
      // same ProcessExceptionAsFault path as a core-service failure.
      try
      {
        // Only formName is checked here; sessionId is handed to the core service exactly as
        // received.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
        // A new factory is built for every request and disposed at the end of the block, so no
        // channel factory is shared between calls.
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IFormVariantService> channelFactory = CoreServicesCommunicator.CreateCoreFormVariantServiceChannelFactory())
        {
          // The core call returns the core-model FormElements, which has the same simple name as
          // the SDK type, so the fully qualified name keeps the two apart.
          DalsaTix.Core.Model.Forms.FormVariants.FormElements resultElements = channelFactory.CreateChannel().GetFormElements(sessionId, formName);
          // The core result is copied into the already-created SDK object; any return value of
          // ConvertFromCoreModel is ignored.
          formElements.ConvertFromCoreModel(resultElements);
        }
      }
      catch (Exception exception)
      {
        // The second argument true is passed on unchanged to ProcessExceptionAsFault, and the
        // exception it returns replaces the original one.
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return formElements;
    }

    /// <summary>
    /// Method     : GetFormVariants
    ///  <para>Description  : This method returns the form variants summary collection</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="formName">Form Name</param>
    /// <returns>Sdk variant summary collection</returns>
    public VariantSummaryCollection GetFormVariants(string sessionId, string formName)
    {
      // The collection starts empty and is filled from the core summary collection once the core
      // call returns.
      VariantSummaryCollection resultSummaryCollection = new VariantSummaryCollection();
      try
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IFormVariantService> channelFactory = CoreServicesCommunicator.CreateCoreFormVariantServiceChannelFactory())
        {
          // The core collection comes from the Capture.Variant namespace, here reached through the
          // AgiServerFormVariantModel alias.
          AgiServerFormVariantModel.Variant.VariantSummaryCollection result = channelFactory.CreateChannel().GetFormVariants(sessionId, formName);
          resultSummaryCollection.ConvertFromCoreModel(result);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return resultSummaryCollection;
    }

    /// <summary>
    /// Method    : AddFormVariant
    /// <para>Description : add the form variant into the SDK</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="formVariantName">Form variant name</param>
    /// <param name="formName">Form Name</param>
    /// <param name="formVariantDescription">Form variant description</param>
    /// <param name="formElements">FormElements</param>
    /// <returns>Sdk Variant Identity</returns>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public VariantIdentity AddFormVariant(string sessionId, string formVariantName, string formName, string formVariantDescription, FormVariantElements formElements)
    {
      VariantIdentity variantIdentity = new VariantIdentity();
      try
      {
        // The arguments are checked in order: formVariantName, then formName, then formElements.
        // The first one that fails stops the call before any factory is created.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
        ArgumentValidator.ValidateForNotNull("formElements", formElements);

        // This core element container is what gets sent to the core service. It is replaced by the
        // converted SDK elements whenever formElements is present.
        DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements coreFormVariantElements = new DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements();
        if (formElements != null)
        {
          coreFormVariantElements = formElements.ConvertToCoreModel();
        }

        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IFormVariantService> channelFactory = CoreServicesCommunicator.CreateCoreFormVariantServiceChannelFactory())
        {
          // formVariantDescription is never validated, so a null or empty description reaches the
          // core service unchanged.
          AgiServerFormVariantModel.Variant.VariantIdentity coreVariantIdentity = channelFactory.CreateChannel().AddFormVariant(sessionId, formVariantName, formName, formVariantDescription, coreFormVariantElements);
          // The identity that the core service assigns to the new variant is copied into the SDK
          // VariantIdentity handed back to the caller.
          variantIdentity.ConvertFromCoreModel(coreVariantIdentity);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return variantIdentity;
    }

    /// <summary>
    /// Method    : UpdateFormVariant
    /// <para>Description : update the form variant</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="formVariantName">Form variant name</param>
    /// <param name="formName">Form name</param>
    /// <param name="newFormVariantName">New form variant name</param>
    /// <param name="formVariantDescription">Form variant description</param>
    /// <param name="formElements">FormElements</param>
    public void UpdateFormVariant(string sessionId, string formVariantName, string formName, string newFormVariantName, string formVariantDescription, FormVariantElements formElements)
    {
      try
      {
        // Only the current variant name and the form name are required. newFormVariantName,
        // formVariantDescription and formElements are passed on without checks.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
        // When formElements is null, an empty core FormVariantElements is sent instead of null, so
        // the core update always receives an element object.
        DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements coreFormVariantElements = new DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements();
        if (formElements != null)
        {
          coreFormVariantElements = formElements.ConvertToCoreModel();
        }

        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IFormVariantService> channelFactory = CoreServicesCommunicator.CreateCoreFormVariantServiceChannelFactory())
        {
          // Nothing comes back from the core call; the caller sees success only as the absence of
          // an exception.
          channelFactory.CreateChannel().UpdateFormVariant(sessionId, formVariantName, formName, newFormVariantName, formVariantDescription, coreFormVariantElements);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    : DeleteFormVariant
    /// <para>Description : Delete the Form variant </para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="formVariantName">Form variant name</param>
    /// <param name="formName">Form name</param>
    public void DeleteFormVariant(string sessionId, string formVariantName, string formName)
    {
      try
      {
        // Both names identify the variant to remove, and each must be non-empty before the core
        // service is contacted.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IFormVariantService> channelFactory = CoreServicesCommunicator.CreateCoreFormVariantServiceChannelFactory())
        {
          // The deletion is a single core call with no result; a missing variant or other failure
          // shows up only as an exception from the core side.
          channelFactory.CreateChannel().DeleteFormVariant(sessionId, formVariantName, formName);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    : GetFormVariant
    /// <para>Description : This method returns the form variant</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="formVariantName">Form variant name</param>
    /// <param name="formName">Form name</param>
    /// <returns>Form Variant</returns>
    public FormVariant GetFormVariant(string sessionId, string formVariantName, string formName)
    {
      // The SDK variant is created up front and filled from the core variant inside the using
      // block.
      FormVariant result = new FormVariant();
      try
      {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IFormVariantService> channelFactory = CoreServicesCommunicator.CreateCoreFormVariantServiceChannelFactory())
        {
          // The core FormVariant type is written out in full because the SDK FormVariant imported
          // above has the same simple name.
          DalsaTix.Core.Model.Forms.FormVariants.FormVariant formVariant = channelFactory.CreateChannel().GetFormVariant(sessionId, formVariantName, formName);
          result.ConvertFromCoreModel(formVariant);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return result;
    }
  }
}
