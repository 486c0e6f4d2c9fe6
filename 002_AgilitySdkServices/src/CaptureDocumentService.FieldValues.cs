using System;
using System.Collections.Generic;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.Interfaces.Services;

using CaptureObject = DalsaTix.Core.Model.Capture.CaptureObject;
using ServerFieldPropertiesCollection = DalsaTix.Core.Model.Capture.FieldPropertiesCollection;
using ServerFieldPropertiesIdentityCollection = DalsaTix.Core.Model.Capture.FieldPropertiesIdentityCollection;
using ServerFieldValidationResult2Collection = DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2Collection;
using ServerReportingData = DalsaTix.Core.Model.Capture.ReportingData;
using ServerRuntimeField = DalsaTix.Core.Model.Capture.RuntimeField;
using ServerRuntimeField2Collection = DalsaTix.Core.Model.Capture.RuntimeField2Collection;
using ServerRuntimeFieldCollection = DalsaTix.Core.Model.Capture.RuntimeFieldCollection;
using ServerRuntimeFieldIdentity = DalsaTix.Core.Model.Capture.RuntimeFieldIdentity;
using ServerRuntimeFieldIdentityCollection = DalsaTix.Core.Model.Capture.RuntimeFieldIdentityCollection;

namespace Agility.Sdk.Services
{
   public partial class CaptureDocumentService : DefaultSdkServiceBehavior, ICaptureDocumentService
   {
      /// <summary>
      /// Run field validation for a folder.
      /// </summary>
      /// <param name="sessionId">Active session ID</param>
      /// <param name="folderId">Folder Id</param>
      /// <param name="runtimeFields">List of fields</param>
      /// <returns>Field validation report</returns>
      public FieldValidationResult2Collection RunFolderFieldsValidation(string sessionId, string folderId, RuntimeFieldIdentityCollection runtimeFields)
      {
         // Created before any checks so that, if runtimeFields is null and conversion is skipped,
         // the core service still receives an empty identity collection rather than null.
         ServerRuntimeFieldIdentityCollection serverRuntimeFieldIdentities = new ServerRuntimeFieldIdentityCollection();
         // Starts out empty, so a null server result reaches the caller as an empty report instead
         // of null.
         FieldValidationResult2Collection retVal = new FieldValidationResult2Collection();
         // Kept outside the try block but only assigned inside it; it holds the raw core result
         // until it is converted.
         ServerFieldValidationResult2Collection returnValue = null;
         try
         {
            // sessionId is not checked here or in any other method of this class; it is passed to
            // the core service exactly as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);
            // This guard only has an effect if the check above returns without throwing for a null
            // collection; in that case the empty collection created above is sent.
            if (runtimeFields != null)
            {
               // The core collection is passed in as the target of the conversion instead of being
               // returned, which is why it has to exist beforehand.
               runtimeFields.ConvertCollectionToCoreModel(serverRuntimeFieldIdentities);
            }

            // The factory is disposed when this block ends, including when the remote call throws;
            // the catch below runs only after that disposal.
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               // A fresh proxy is created for this single call and is not reused by any other
               // method.
               var proxy = channelFactory.CreateChannel();
 
               // Only FolderId is set, which is what marks this as a folder for the shared core
               // validation call; RunDocumentFieldsValidation makes the same call with DocumentId
               // set instead.
               var folderIdentity = new CaptureObject() { FolderId = folderId };

               // The same core operation serves both folders and documents; which one is meant
               // depends only on which ID the CaptureObject carries.
               returnValue = proxy.ValidateDocumentOrFolderFields(sessionId, folderIdentity, serverRuntimeFieldIdentities);
               if (returnValue != null)
               {
                  // Converts the core results into the pre-created SDK collection; this is skipped
                  // on a null result, so the empty collection is returned.
                  retVal.ConvertFromCoreModel(returnValue);
               }
            }
         }
         catch (Exception unhandledException)
         {
            // ProcessExceptionAsFault returns an exception that is thrown here in place of the
            // caught one, so callers see the processed fault; every method that wraps errors in
            // this class passes true as the second argument.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         // Reached only when no exception occurred; the result is never null here.
         return retVal;
      }


      /// <summary>
      /// Run field validation for a document.
      /// </summary>
      /// <param name="sessionId">Active session ID</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="runtimeFields">List of fields</param>
      /// <returns>Field validation report</returns>
      public FieldValidationResult2Collection RunDocumentFieldsValidation(string sessionId, string documentId, RuntimeFieldIdentityCollection runtimeFields)
      {
         // As in the folder variant, an empty core collection is ready in case conversion is
         // skipped.
         ServerRuntimeFieldIdentityCollection serverRuntimeFieldIdentities = new ServerRuntimeFieldIdentityCollection();
         // Non-null from the start, so a null server result gives the caller an empty report.
         FieldValidationResult2Collection retVal = new FieldValidationResult2Collection();
         ServerFieldValidationResult2Collection returnValue = null;
         try
         {
            // The document ID goes through ValidateDocOrFolderIdFormat, whereas the folder variant
            // only checks for a null or empty string.
            ArgumentValidator.ValidateDocOrFolderIdFormat("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);
            // Skipped for a null collection, which then leaves the empty core collection to be
            // sent.
            if (runtimeFields != null)
            {
               runtimeFields.ConvertCollectionToCoreModel(serverRuntimeFieldIdentities);
            }

            // The channel factory lives only for this one validation call and is disposed when the
            // block ends.
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
 
               // Only DocumentId is set, which selects document validation on the shared core
               // call.
               var docIdentity = new CaptureObject() { DocumentId = documentId };
               // Same core operation as in RunFolderFieldsValidation, with a document identity in
               // place of a folder identity.
               returnValue = proxy.ValidateDocumentOrFolderFields(sessionId, docIdentity, serverRuntimeFieldIdentities);
               if (returnValue != null)
               {
                  // Skipped when the core service returns null, leaving the empty report created
                  // at the start.
                  retVal.ConvertFromCoreModel(returnValue);
               }
            }
         }
         catch (Exception unhandledException)
         {
            // Same error wrapping as the folder variant: the processed exception is thrown instead
            // of the caught one.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         return retVal;
      }

      /// <summary>
      /// Gets information about validation execution context
      /// </summary>
      /// <param name="sessionId">Active session ID</param>
      /// <returns>ValidationExecutionContext</returns>
      public ValidationExecutionContext GetValidationExecutionContext(string sessionId)
      {
        
         // There is no try/catch in this method, so any failure while creating the channel or
         // calling the service reaches the caller without going through ExceptionHandler.
         using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
         {
            var proxy = channelFactory.CreateChannel();

            // The only input is sessionId, which is not validated before the call.
            var serverValidationExecutionContext = proxy.GetValidationExecutionContext(sessionId);

            ValidationExecutionContext retVal = new ValidationExecutionContext();
            // The server result is converted without a null check, unlike the field-value getters
            // in this class.
            retVal.ConvertFromCoreModel(serverValidationExecutionContext);
            // Returning from inside the using block still disposes the channel factory before
            // control leaves the method.
            return retVal;
         }
      }

      /// <summary>
      /// Runs a complete validation for a document xml.
      /// </summary>
      /// <param name="sessionId">Active session ID</param>
      /// <param name="documentTypeIdentity">Document type identitty</param>
      /// <param name="documentXml">Document Xml data</param>
      /// <param name="sourceFileBinaries">Source file binaries</param>
      /// <returns>List of validation messages as json string</returns>
      public string ValidateDocumentData(string sessionId, DocumentTypeIdentity documentTypeIdentity, string documentXml, List<byte[]> sourceFileBinaries)
      {
         try
         {
            // All three checks run before any channel is opened, so a failed check costs no remote
            // call.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentXml", documentXml);
            // The list itself must be present, but its byte arrays are not inspected here.
            ArgumentValidator.ValidateForNotNull("sourceFileBinaries", sourceFileBinaries);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();

               // Only the document type identity needs converting; the XML and the binaries are
               // passed to the core service unchanged.
               var serverDocumentTypeIdentity = documentTypeIdentity.ConvertToCoreModel();

               // The string from the core service is returned as it is, without parsing or
               // conversion.
               var retVal = proxy.ValidateDocumentData(sessionId, serverDocumentTypeIdentity, documentXml, sourceFileBinaries);
               
               return retVal;
            }
         }
         catch (Exception unhandledException)
         {
            // Argument check failures also pass through this handler, because the checks sit
            // inside the try block.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }

      /// <summary>
      /// Gets the field values of the specified document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Repoting data</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="fieldIdentities">List of Field Identitites</param>
      /// <returns>A list of field values for a document.</returns>
      public DocumentFieldValueCollection GetDocumentFieldValues(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentityCollection fieldIdentities)
      {
         // Stays null if the core service returns null, so callers of this getter must handle a
         // null collection.
         DocumentFieldValueCollection returnValue = null;
         // Empty core collection that is sent as it is if conversion is skipped.
         ServerRuntimeFieldIdentityCollection serverRuntimeFieldIdentities = new ServerRuntimeFieldIdentityCollection();

         try
         {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("fieldIdentities", fieldIdentities);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               // Has an effect only if the check above lets a null collection through.
               if (fieldIdentities != null)
               {
                  fieldIdentities.ConvertCollectionToCoreModel(serverRuntimeFieldIdentities);
               }
               // Default core reporting data is sent when the caller passes none; a supplied value
               // replaces this default with its own conversion.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // The document is identified by a CaptureObject with only DocumentId set.
               var docIdentity = new CaptureObject() { DocumentId = documentId };

               // From this method the last two arguments of the core call are always null.
               var serverDocumentFieldValues = proxy.GetDocumentFieldValues(sessionId, serverReportingData, docIdentity, serverRuntimeFieldIdentities, null, null);
               if (serverDocumentFieldValues != null)
               {
                  returnValue = new DocumentFieldValueCollection();
                  // A new SDK collection is created only when there is a server result to convert.
                  returnValue.ConvertFromCoreModel(serverDocumentFieldValues);
               }
            }
         }
         catch (Exception unhandledException)
         {
            // Processed the same way as in the other methods, so conversion and argument errors
            // surface as faults too.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         return returnValue;
      }

      /// <summary>
      /// Gets the field value of the specified document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Repoting data</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="fieldIdentity">Field Identitity</param>
      /// <returns>A field value of a document.</returns>
      public DocumentFieldValue GetDocumentFieldValue(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentity fieldIdentity)
      {
         // Stays null when the core service returns no value for the field.
         DocumentFieldValue returnValue = null;
         // Stays null if fieldIdentity is null and the check above did not throw; the core service
         // then receives null for the field identity.
         ServerRuntimeFieldIdentity serverRuntimeFieldIdentity = null;

         try
         {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               if (fieldIdentity != null)
               {
                  // Converted inside the using block, after the channel has been created.
                  serverRuntimeFieldIdentity = fieldIdentity.ConvertToCoreModel();
               }
               // Default reporting data is sent when the caller passes null.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               var docIdentity = new CaptureObject() { DocumentId = documentId };

               // The trailing arguments are fixed at null and false for every call made from this
               // method.
               var serverDocumentFieldValue = proxy.GetDocumentFieldValue(sessionId, serverReportingData, docIdentity, serverRuntimeFieldIdentity, null, false);
               if (serverDocumentFieldValue != null)
               {
                  returnValue = new DocumentFieldValue();
                  // Conversion runs only for a non-null server value, so a missing value comes
                  // back as null.
                  returnValue.ConvertFromCoreModel(serverDocumentFieldValue);
               }
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         return returnValue;
      }

      /// <summary>
      /// Gets the properties of the specified document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="fields">Specific runtime document fields</param>
      /// <returns>A collection of properties for all the fields in the specific document.</returns>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
      public RuntimeField2Collection GetDocumentFieldsProperties(string sessionId, string documentId, RuntimeFieldIdentityCollection fields)
      {
         // Created up front so that the conversion below can fill it; it is returned from inside
         // the using block.
         RuntimeField2Collection returnValue = new RuntimeField2Collection();
         try
         {
            // Only documentId is checked; a null fields collection is accepted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               ServerRuntimeFieldIdentityCollection serverRuntimeFields = new ServerRuntimeFieldIdentityCollection();
               // With a null fields argument, the empty core collection from above is sent to the
               // service.
               if (fields != null)
               {
                  fields.ConvertCollectionToCoreModel(serverRuntimeFields);
               }

               // Identifies the document by a CaptureObject with only DocumentId set.
               var docIdentity = new CaptureObject() { DocumentId = documentId };

               ServerRuntimeField2Collection serverDocumentFields = proxy.GetDocumentFieldsProperties(sessionId, docIdentity, serverRuntimeFields);
               // Converted without checking the server result for null, unlike
               // GetDocumentFieldValues.
               returnValue.ConvertFromCoreModel(serverDocumentFields);
               return returnValue;
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods in this class.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }

      /// <summary>
      /// Gets the field property values of the specified document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Reporting data</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="fieldProperties">Field property identities</param>
      /// <returns>A list of field property values for a document.</returns>
      public FieldPropertiesCollection GetDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesIdentityCollection fieldProperties)
      {
         // Stays null when the core service returns null.
         FieldPropertiesCollection returnValue = null;
         // Target collection for the identity conversion below, sent empty if conversion is
         // skipped.
         ServerFieldPropertiesIdentityCollection collection = new ServerFieldPropertiesIdentityCollection();

         try
         {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Checked with ValidateListForNotNullOrEmpty, whereas the field-value methods use
            // ValidateForNotNull.
            ArgumentValidator.ValidateListForNotNullOrEmpty("fieldProperties", fieldProperties);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               if (fieldProperties != null)
               {
                  fieldProperties.ConvertCollectionToCoreModel(collection);
               }
               // Default reporting data unless the caller supplies some.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // This core call takes the bare documentId string rather than a CaptureObject.
               var serverFieldPropertiesCollection = proxy.GetDocumentFieldPropertyValues(sessionId, serverReportingData, documentId, collection);
               if (serverFieldPropertiesCollection != null)
               {
                  returnValue = new FieldPropertiesCollection();
                  // Conversion happens only for a non-null server result, so a null result comes
                  // back to the caller as null.
                  returnValue.ConvertFromCoreModel(serverFieldPropertiesCollection);
               }
            }
         }
         catch (Exception unhandledException)
         {
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         return returnValue;
      }

      /// <summary>
      /// Gets the field values of the specified folder.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Repoting data</param>
      /// <param name="folderId">Folder Id</param>
      /// <param name="fieldIdentities">List of Field Identitites</param>
      /// <returns>A list of field values for a specified folder.</returns>
      public FolderFieldValueCollection GetFolderFieldValues(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentityCollection fieldIdentities)
      {
         // Stays null if the core service returns null.
         FolderFieldValueCollection returnValue = null;
         // Empty core identity collection, filled by conversion when fieldIdentities is present.
         ServerRuntimeFieldIdentityCollection serverRuntimeFieldIdentities = new ServerRuntimeFieldIdentityCollection();

         try
         {
            // The folder ID is only checked for null or empty, with no format check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("fieldIdentities", fieldIdentities);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               if (fieldIdentities != null)
               {
                  fieldIdentities.ConvertCollectionToCoreModel(serverRuntimeFieldIdentities);
               }
               // Default reporting data is sent when none is supplied.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // Written fully qualified, this is the same type the CaptureObject alias at the top
               // refers to, with only FolderId set.
               var capObject = new DalsaTix.Core.Model.Capture.CaptureObject() { FolderId = folderId };
               // The last two arguments are always null from this method, as in the document
               // variant.
               var serverFolderFieldValues = proxy.GetFolderFieldValues(sessionId, serverReportingData, capObject, serverRuntimeFieldIdentities, null, null);
               if (serverFolderFieldValues != null)
               {
                  returnValue = new FolderFieldValueCollection();
                  // A new SDK collection is made only when there is a server result.
                  returnValue.ConvertFromCoreModel(serverFolderFieldValues);
               }
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         return returnValue;
      }

      /// <summary>
      /// Gets the field value of the specified folder.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Repoting data</param>
      /// <param name="folderId">Folder Id</param>
      /// <param name="fieldIdentity">Field Identitity</param>
      /// <returns>A field value of a folder.</returns>
      public FolderFieldValue GetFolderFieldValue(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentity fieldIdentity)
      {
         // Stays null when the core service returns no value.
         FolderFieldValue returnValue = null;
         // Passed to the core service as null if fieldIdentity is null and the check above did not
         // throw.
         ServerRuntimeFieldIdentity serverRuntimeFieldIdentity = null;

         try
         {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               if (fieldIdentity != null)
               {
                  // Converted once the channel exists, just before the call is made.
                  serverRuntimeFieldIdentity = fieldIdentity.ConvertToCoreModel();
               }
               // Default reporting data unless the caller supplies some.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // Folder identity with only FolderId set.
               var capObject = new DalsaTix.Core.Model.Capture.CaptureObject() { FolderId = folderId };

               // The variable holds the folder field value returned by the core service; the
               // single trailing argument is null.
               var serverDocumentFieldValue = proxy.GetFolderFieldValue(sessionId, serverReportingData, capObject, serverRuntimeFieldIdentity, null);
               if (serverDocumentFieldValue != null)
               {
                  returnValue = new FolderFieldValue();
                  // Conversion runs only for a non-null server value.
                  returnValue.ConvertFromCoreModel(serverDocumentFieldValue);
               }
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
         return returnValue;
      }
      
      /// <summary>
      /// Updates the field property values of the specified document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Reporting data</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="fieldProperties">Field properties</param>
      public void UpdateDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesCollection fieldProperties)
      {
         // Target of the conversion below; it is sent empty if conversion is skipped.
         ServerFieldPropertiesCollection collection = new ServerFieldPropertiesCollection();
         try
         {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Only a null check is used here, unlike the stricter list check in
            // GetDocumentFieldPropertyValues.
            ArgumentValidator.ValidateForNotNull("fieldProperties", fieldProperties);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               // Has an effect only if the null check above lets a null collection through.
               if (fieldProperties != null)
               {
                  fieldProperties.ConvertCollectionToCoreModel(collection);
               }
               // Default reporting data when the caller passes none.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // Takes documentId as a bare string, like the property-value getter; the call
               // returns nothing, so success is shown only by the absence of an exception.
               proxy.UpdateDocumentFieldPropertyValues(sessionId, serverReportingData, documentId, collection);
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }

      /// <summary>
      /// Updates the field values of the specified document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">Repoting data</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="runtimeFields">Runtime document fields</param>
      public void UpdateDocumentFieldValues(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields)
      {
         // Empty core field collection, filled by conversion when runtimeFields is present.
         ServerRuntimeFieldCollection serverRuntimeFields = new ServerRuntimeFieldCollection();
         try
         {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Checked for null only; an empty collection is sent to the core service as it is.
            ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               if (runtimeFields != null)
               {
                  // Fills the pre-created core collection from the SDK fields.
                  runtimeFields.ConvertCollectionToCoreModel(serverRuntimeFields);
               }
               // Default reporting data when the caller passes none.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // Document identity with only DocumentId set.
               var docIdentity = new CaptureObject() { DocumentId = documentId };
               // The two trailing arguments are always null from this method; nothing is returned.
               proxy.UpdateDocumentFieldValues(sessionId, serverReportingData, docIdentity, serverRuntimeFields, null, null);
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }

      /// <summary>
      /// Updates the field value of a document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">ReportingData</param>
      /// <param name="documentId">Document Id</param>
      /// <param name="runtimeField">Runtime Document Field</param>
      public void UpdateDocumentFieldValue(string sessionId, ReportingData reportingData, string documentId, RuntimeField runtimeField)
      {
         try
         {
            // There is no local state to prepare, so the checks come first.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("runtimeField", runtimeField);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();

               // Default reporting data unless the caller supplies some.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // Converted without the null guard used by the collection-based update, so a null
               // runtimeField is dealt with only by the check above.
               ServerRuntimeField serverRuntimeField = runtimeField.ConvertToCoreModel();

               // Document identity with only DocumentId set.
               var docIdentity = new CaptureObject() { DocumentId = documentId };
               // The single trailing argument is always null; nothing is returned.
               proxy.UpdateDocumentFieldValue(sessionId, serverReportingData, docIdentity, serverRuntimeField, null);
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }

      /// <summary>
      /// Copies field values of a document to another document.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="sourceDocumentId">Source Document Id</param>
      /// <param name="targetDocumentId">Target Document Id</param>
      public void CopyDocumentFieldValues(string sessionId, string sourceDocumentId, string targetDocumentId)
      {
         try
         {
            // Both IDs must be non-empty; nothing here checks that they differ.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("targetDocumentId", targetDocumentId);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();
               // The IDs go to the core service as plain strings rather than as CaptureObject
               // identities, and no reporting data is sent.
               proxy.CopyDocumentFieldValues(sessionId, sourceDocumentId, targetDocumentId);
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }

      /// <summary>
      /// Updates the field value of a folder.
      /// </summary>
      /// <param name="sessionId">Active Session Id</param>
      /// <param name="reportingData">ReportingData</param>
      /// <param name="folderId">Folder Id</param>
      /// <param name="runtimeField">Runtime Folder Field</param>
      public void UpdateFolderFieldValue(string sessionId, ReportingData reportingData, string folderId, RuntimeField runtimeField)
      {
         try
         {
            // The folder ID is only checked for null or empty, with no format check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateForNotNull("runtimeField", runtimeField);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
               var proxy = channelFactory.CreateChannel();

               // Converted before the reporting data, which differs from the document variant;
               // neither conversion depends on the other.
               var serverRuntimeField = runtimeField.ConvertToCoreModel();

               // Default reporting data unless the caller supplies some.
               ServerReportingData serverReportingData = new ServerReportingData();
               if (reportingData != null)
               {
                  serverReportingData = reportingData.ConvertToCoreModel();
               }

               // Folder identity with only FolderId set.
               var folderIdentity = new CaptureObject() { FolderId = folderId };

               // The single trailing argument is always null; nothing is returned, so failure
               // shows only as an exception.
               proxy.UpdateFolderFieldValue(sessionId, serverReportingData, folderIdentity, serverRuntimeField, null);
            }
         }
         catch (Exception unhandledException)
         {
            // Same error processing as the other wrapped methods.
            throw ExceptionHandler.ProcessExceptionAsFault(unhandledException, true);
         }
      }
   }
}
