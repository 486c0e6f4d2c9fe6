/*
 * Exposes document type variants and activity variants as a service, passing each call on to a
 * core variant service over a channel. Each method builds its own channel factory in a using block
 * and creates a channel from it. Where needed it converts SDK model arguments into core model
 * objects, calls the matching core operation, and converts any core result back into an SDK
 * object. The class declares no fields, so no data is kept from one call to the next. Any
 * exception from validation, conversion or the core call goes through
 * ExceptionHandler.ProcessExceptionAsFault, and the exception it returns is thrown.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Interfaces.Services;
using System;
using System.ServiceModel.Activation;
using ICoreDocumentTypeVariantService = DalsaTix.Core.Model.Interfaces.Services.IDocumentTypeVariantService;

namespace Agility.Sdk.Services
{
  /// <summary>
  /// The Allowed mode lets this service be hosted whether or not ASP.NET compatibility is turned on
  /// in the host.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class DocumentTypeVariantService : DefaultSdkServiceBehavior, IDocumentTypeVariantService
  {
    /// <summary>
    /// No argument is validated here, so null or empty identifiers go straight to the core
    /// GetDocTypeVariant call, and any rejection comes back as a fault.
    /// </summary>
    public DocumentVariantInfo GetDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName)
    {
      // The result object is created before the call and filled in place by ConvertFromCoreModel.
      // It is returned only when no exception occurred, so a caller never gets a partly converted
      // object.
      DocumentVariantInfo documentVariantInfo = new DocumentVariantInfo();
      try
      {
        // The using block disposes the factory before control reaches the catch, even when the
        // core call throws.
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          DalsaTix.Core.Model.Capture.Variant.DocumentVariantInfo docTypeVariant = channel.GetDocTypeVariant(sessionId, documentTypeId, documentVariantName);
          documentVariantInfo.ConvertFromCoreModel(docTypeVariant);
        }
      }
      catch (Exception ex)
      {
        // The exception returned by ProcessExceptionAsFault is thrown here, so every failure in
        // the try block leaves this method as that converted exception.
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return documentVariantInfo;
    }

    /// <summary>
    /// Unlike AddActivityVariant, this call also sends a description and an optional validFrom
    /// date. Both are passed on unchanged, including a null validFrom.
    /// </summary>
    public VariantIdentity AddDocumentTypeVariant(
      string sessionId,
      string documentTypeId,
      string documentVariantName,
      string description,
      DateTime? validFrom,
      VariantFieldSummaryCollection variantFields)
    {
      VariantIdentity variantIdentity = new VariantIdentity();
      try
      {
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          // The core collection is always created, so when variantFields is null the core service
          // receives an empty collection rather than null.
          DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection coreVariantFields = new DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection();
          // The cast gives the core collection the base collection type that the conversion writes
          // into. The null-conditional call skips conversion and leaves the collection empty.
          variantFields?.ConvertCollectionToCoreModel((BaseCollection<DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary>) coreVariantFields);
          DalsaTix.Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = channel.AddDocumentTypeVariant(sessionId, documentTypeId, documentVariantName, description, validFrom, coreVariantFields);
          // The identity the core service returns is copied into the SDK object created before the
          // try.
          variantIdentity.ConvertFromCoreModel(coreVariantIdentity);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return variantIdentity;
    }

    /// <summary>
    /// The version value is passed through without a range check. Only documentTypeId is validated
    /// before the call.
    /// </summary>
    public void DeleteDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, double version)
    {
      try
      {
        // This check rejects only null, so an empty documentTypeId still reaches the core service.
        // The name reported for a failure is "docTypeIdentity", not the parameter name. The check
        // runs inside the try, so a failure here also reaches the caller as a fault.
        ArgumentValidator.ValidateForNotNull("docTypeIdentity", (object) documentTypeId);
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          factory.CreateChannel().DeleteDocumentTypeVariant(sessionId, documentTypeId, documentVariantName, version);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>Updates the document type variant.</summary>
    /// <param name="sessionId">The session id representing the Web service user session.</param>
    /// <param name="documentTypeId">The document type id to search against.</param>
    /// <param name="documentVariantName">The document variant name to search against.</param>
    /// <param name="newDocumentVariantName">The new document variant name.</param>
    /// <param name="description">Document Variant description.</param>
    /// <param name="validFrom">The from boundary for when this document variant is valid.</param>
    /// <param name="variantFields">The variant field collection to sent in.</param>
    public void UpdateDocumentTypeVariant(
      string sessionId,
      string documentTypeId,
      string documentVariantName,
      string newDocumentVariantName,
      string description,
      DateTime? validFrom,
      VariantFieldSummaryCollection variantFields)
    {
      try
      {
        // This uses the same null-only check as the delete call, reported as "docTypeIdentity".
        // newDocumentVariantName and the other strings are not checked here.
        ArgumentValidator.ValidateForNotNull("docTypeIdentity", (object) documentTypeId);
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          // As in the add calls, a null variantFields reaches the core update as an empty
          // collection, not as null.
          DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection coreVariantFields = new DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection();
          variantFields?.ConvertCollectionToCoreModel((BaseCollection<DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary>) coreVariantFields);
          channel.UpdateDocumentTypeVariant(sessionId, documentTypeId, documentVariantName, newDocumentVariantName, description, validFrom, coreVariantFields);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// No argument is validated before the core call. All three names are passed to the core
    /// service as given.
    /// </summary>
    public ActivityVariantInfo GetActivityVariant(
      string sessionId,
      string documentTypeId,
      string documentVariantName,
      string activityVariantName)
    {
      // This is filled by ConvertFromCoreModel and returned only after the channel call and
      // conversion both succeed.
      ActivityVariantInfo activityVariantInfo = new ActivityVariantInfo();
      try
      {
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          DalsaTix.Core.Model.Capture.Variant.ActivityVariantInfo activityVariant = channel.GetActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName);
          activityVariantInfo.ConvertFromCoreModel(activityVariant);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return activityVariantInfo;
    }

    /// <summary>
    /// Activity variants are addressed by document type, document variant name and activity variant
    /// name, with no description or date.
    /// </summary>
    public ActivityVariantIdentity AddActivityVariant(
      string sessionId,
      string documentTypeId,
      string documentVariantName,
      string activityVariantName,
      VariantFieldSummaryCollection variantFields)
    {
      ActivityVariantIdentity activityVariantIdentity = new ActivityVariantIdentity();
      try
      {
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          // Always sending a collection means a null variantFields becomes an empty field list for
          // the new activity variant.
          DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection coreVariantFields = new DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection();
          variantFields?.ConvertCollectionToCoreModel((BaseCollection<DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary>) coreVariantFields);
          DalsaTix.Core.Model.Capture.Variant.ActivityVariantIdentity coreActivityVariantId = channel.AddActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName, coreVariantFields);
          // The core identity is converted into the SDK identity created before the try block.
          activityVariantIdentity.ConvertFromCoreModel(coreActivityVariantId);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return activityVariantIdentity;
    }

    /// <summary>
    /// Only documentTypeId is checked. documentVariantName and activityVariantName pass through
    /// unchecked.
    /// </summary>
    public void DeleteActivityVariant(
      string sessionId,
      string documentTypeId,
      string documentVariantName,
      string activityVariantName)
    {
      try
      {
        // The check rejects a null documentTypeId before any factory is built, so no channel is
        // created for that case.
        ArgumentValidator.ValidateForNotNull("docTypeIdentity", (object) documentTypeId);
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          factory.CreateChannel().DeleteActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Unlike DeleteActivityVariant, this method does no argument check before opening the channel.
    /// A null documentTypeId is left for the core service to reject.
    /// </summary>
    public void UpdateActivityVariant(
      string sessionId,
      string documentTypeId,
      string documentVariantName,
      string activityVariantName,
      string newActivityVariantName,
      VariantFieldSummaryCollection variantFields)
    {
      try
      {
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection coreVariantFields = new DalsaTix.Core.Model.Capture.Variant.VariantFieldSummaryCollection();
          // A null variantFields becomes an empty core collection, so the core update always
          // receives a collection.
          variantFields?.ConvertCollectionToCoreModel((BaseCollection<DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary>) coreVariantFields);
          channel.UpdateActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName, newActivityVariantName, coreVariantFields);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Gets all the Document type fields which are allowed to be visible in a variant.
    /// </summary>
    /// <param name="sessionId">The session id representing the Web service user session.</param>
    /// <param name="docTypeId">The document type id against which fields should be retrieved.</param>
    /// <param name="documentVariantName">The document variant name against which fields should be retrieved.</param>
    /// <param name="variantVersion">The version of the document variant.</param>
    /// <returns>VariantFieldIdentityCollection collection</returns>
    public VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string sessionId, string docTypeId, string documentVariantName, double variantVersion)
    {
      // This starts empty and is filled in place from the core collection, then returned only if
      // no exception occurred.
      VariantFieldIdentityCollection fieldIdentities = new VariantFieldIdentityCollection();
      try
      {
        // NotNullOrEmpty is stricter than the null-only checks in the delete and update calls. For
        // example, a docTypeId of "" fails here but passes the check in DeleteDocumentTypeVariant.
        ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof (docTypeId), docTypeId);
        // Both identifiers are checked before the factory is created, so an invalid name never
        // opens a channel.
        ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof (documentVariantName), documentVariantName);
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          // variantVersion is passed without a range check. In the next statement, the explicit
          // cast to the SDK base collection type selects the ConvertFromCoreModel overload that
          // takes the core collection and fills fieldIdentities in place.
          DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentityCollection coreIdentityCollection = channel.GetVisibleDocumentTypeFieldsForVariant(sessionId, docTypeId, documentVariantName, variantVersion);
          ((Sdk.Model.BaseCollection<VariantFieldIdentity, DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity>) fieldIdentities).ConvertFromCoreModel((BaseCollection<DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity>) coreIdentityCollection);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return fieldIdentities;
    }

    /// <summary>
    /// Gets all the Document type fields.
    /// </summary>
    /// <param name="sessionId">The session id representing the Web service user session.</param>
    /// <param name="docTypeId">The docTypeId to search against.</param>
    /// <returns>VariantFieldIdentityCollection collection</returns>
    public VariantFieldIdentityCollection GetDocumentTypeFields(string sessionId, string docTypeId)
    {
      // Unlike the visible-fields call, this one takes no variant name or version, so only the
      // document type identifies the fields.
      VariantFieldIdentityCollection fieldIdentities = new VariantFieldIdentityCollection();
      try
      {
        // Both null and empty docTypeId are rejected here, inside the try, so the failure reaches
        // the caller as a fault.
        ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof (docTypeId), docTypeId);
        using (CoreServiceChannelFactory<ICoreDocumentTypeVariantService> factory = CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
        {
          ICoreDocumentTypeVariantService channel = factory.CreateChannel();
          // The core collection is converted into fieldIdentities with the same base-type cast as
          // in GetVisibleDocumentTypeFieldsForVariant.
          DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentityCollection coreIdentityCollection = channel.GetDocumentTypeFields(sessionId, docTypeId);
          ((Sdk.Model.BaseCollection<VariantFieldIdentity, DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity>) fieldIdentities).ConvertFromCoreModel((BaseCollection<DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity>) coreIdentityCollection);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      // This is reached only when the channel call and the conversion both succeeded.
      return fieldIdentities;
    }
  }
}
