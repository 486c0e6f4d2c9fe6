using System;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.DocumentSet;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;


namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core;
  /// <summary>
  /// Provides the functionality of performing document set services
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class DocumentSetService : DefaultSdkServiceBehavior, IDocumentSetService
  {
    #region Public Methods
    /// <summary>
    /// Get the Document Set associated with a Job. This is dynamically derived from the status of the Job (or it's WorkUnits).
    /// </summary>
    /// <param name="sessionId">The session Id.</param>
    /// <param name="jobIdentity">The <see cref="JobIdentity"/> of the Job.</param>
    /// <returns>The <see cref="JobDocumentSet"/> containing the determination of matched Document Set or current state of the Document Set.</returns>
    /// <exception cref="ArgumentValidationException">If any parameter is null</exception>
    /// <exception cref="FaultException{T}">If there are any associated exceptions.</exception>
    public JobDocumentSet GetJobDocumentSet(string sessionId, JobIdentity jobIdentity)
    {
      // Only the job identity is checked; the session id is forwarded as given and is validated by
      // the core service.
      var response = new JobDocumentSet();

      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreDocumentSetServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IDocumentSetService service = coreServiceFactory.CreateChannel();
          // The public job identity is converted before the call because the core channel only
          // accepts core model types.
          Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();

          var result = service.GetJobDocumentSet(sessionId, coreJobIdentity);
          response.ConvertFromCoreModel(result);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }

    ///<summary>Performs validation and adds the document to the Job (after matching a Document Set).</summary>
    ///<param name="sessionId">The session Id.</param>
    ///<param name="jobIdentity">The <see cref="JobIdentity"/> of the Job to be updated.</param>
    ///<param name="jobDocument">The representation of the Document to be added including the Storage and Revision identity (or just the Bytes).</param>
    ///<returns>The <see cref="JobDocumentSetStatus"/> containing any resulting status of the Job Document Set.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any associated exceptions.</exception>
    public JobDocumentSetStatus AddJobDocument(string sessionId, JobIdentity jobIdentity, JobDocument jobDocument)
    {
      var response = new JobDocumentSetStatus();

      try
      {
        // Both arguments are checked before any channel is opened, so a null argument never
        // reaches the core service.
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        ArgumentValidator.ValidateForNotNull("jobDocument", jobDocument);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreDocumentSetServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IDocumentSetService service = coreServiceFactory.CreateChannel();
          Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
          // The document is converted as a whole, including storage and revision identity or raw
          // bytes, whichever the caller supplied.
          Core.Model.Jobs.JobDocument coreJobDocument = jobDocument.ConvertToCoreModel();

          var result = service.AddJobDocument(sessionId, coreJobIdentity, coreJobDocument);
          response.ConvertFromCoreModel(result);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }

    ///<summary>
    ///Adds the document to the document set.
    /// </summary>
    ///<param name="sessionId">The session Id.</param>
    ///<param name="jobIdentity">The <see cref="JobIdentity"/> of the Job to be updated.</param>
    ///<param name="documentSetDocument">Document Set Document to be added.</param>
    ///<returns>JobDocumentSetStatus</returns>
    public JobDocumentSetStatus AddDocumentToDocumentSet(string sessionId, JobIdentity jobIdentity, DocumentSetDocument documentSetDocument)
    {
      var response = new JobDocumentSetStatus();

      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        // The name reported for a null document here is "docSetJobDocument", which differs from
        // the parameter name.
        ArgumentValidator.ValidateForNotNull("docSetJobDocument", documentSetDocument);

        // The document set document is mapped into a JobDocument so it can share the single
        // validation and add path in AddJobDocument.
        var documentSetJobDocument = new JobDocument();

        documentSetJobDocument.DocumentId = documentSetDocument.DocumentId;
        documentSetJobDocument.Url = documentSetDocument.Url;
        // DocumentSetDocumentIdentity is dereferenced without a null check, so a document without
        // an identity fails here with a null reference and is returned as a fault.
        documentSetJobDocument.JobDocumentIdentity.InstanceId = documentSetDocument.DocumentSetDocumentIdentity.InstanceId;

        if (documentSetDocument.DocumentSetDocumentIdentity.DocumentSetDocumentTypeIdentity != null)
        {
          // The naming is crossed on purpose: the type Id becomes the internal Name and the type
          // Name becomes the DisplayName. Fields are mapped the same way below.
          documentSetJobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name = documentSetDocument.DocumentSetDocumentIdentity.DocumentSetDocumentTypeIdentity.Id;
          documentSetJobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.DisplayName = documentSetDocument.DocumentSetDocumentIdentity.DocumentSetDocumentTypeIdentity.Name;
        }

        // When Fields is null, the document is added with no fields instead of failing.
        if (documentSetDocument.Fields != null)
        {
          documentSetDocument.Fields.ForEach(field =>
                                               {
                                                 // FieldType is set to -1 for every mapped field
                                                 // because the public field does not carry a type.
                                                 var coreField = new DocumentSetDocTypeField()
                                                 {
                                                     FieldType = -1,
                                                     Name = field.Id,
                                                     DisplayName = field.Name,
                                                     Value = field.Value?.ToString()
                                                 };

                                                 documentSetJobDocument.Fields.Add(coreField);
                                               });
        }

        // This goes through the public AddJobDocument, which validates and converts again; any
        // fault from it is passed through ProcessExceptionAsFault a second time by the catch
        // below.
        response = AddJobDocument(sessionId, jobIdentity, documentSetJobDocument);
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;
    }



    ///<summary>Performs validation and determines the Document Set and/or status code for the Job Document Set.</summary>
    ///<param name="sessionId">The session Id.</param>
    ///<param name="jobIdentity">The <see cref="JobIdentity"/> of the Job to be evaluated.</param>
    ///<returns>The <see cref="JobDocumentSetStatus"/> containing any resulting status of the Job Document Set.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any associated exceptions.</exception>
    public JobDocumentSetStatus EvaluateJobDocumentSet(string sessionId, JobIdentity jobIdentity)
    {
      var response = new JobDocumentSetStatus();

      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreDocumentSetServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IDocumentSetService service = coreServiceFactory.CreateChannel();
          Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();

          // The job is re-evaluated on the server, and the returned status gives the matched
          // Document Set and/or status code.
          var result = service.EvaluateJobDocumentSet(sessionId, coreJobIdentity);
          response.ConvertFromCoreModel(result);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }

    ///<summary>Performs validation and removes the document from the Job.</summary>
    ///<param name="sessionId">The session Id.</param>
    ///<param name="jobIdentity">The <see cref="JobIdentity"/> of the Job to be updated.</param>
    ///<param name="jobDocumentIdentity">The <see cref="JobDocumentIdentity"/> of the Job Document to be removed.</param>
    ///<returns>The <see cref="JobDocumentSetStatus"/> containing any resulting status of the Job Document Set.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any associated exceptions.</exception>
    public JobDocumentSetStatus RemoveJobDocument(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity)
    {
      var response = new JobDocumentSetStatus();

      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        // Both identities are required because the document to remove is addressed only inside the
        // given job.
        ArgumentValidator.ValidateForNotNull("jobDocumentIdentity", jobDocumentIdentity);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreDocumentSetServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IDocumentSetService service = coreServiceFactory.CreateChannel();
          Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
          Core.Model.Jobs.JobDocumentIdentity coreDocumentIdentity = jobDocumentIdentity.ConvertToCoreModel();

          var result = service.RemoveJobDocument(sessionId, coreJobIdentity, coreDocumentIdentity);
          response.ConvertFromCoreModel(result);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }

    ///<summary>Performs validation and updates the fields for a specific Job Document</summary>
    ///<param name="sessionId">The session Id.</param>
    ///<param name="jobIdentity">The <see cref="JobIdentity"/> of the Job to be updated.</param>
    ///<param name="jobDocumentIdentity">The <see cref="JobDocumentIdentity"/> of the Job Document to be updated.</param>
    ///<param name="fields">The document type fields to be updated.</param>
    ///<returns>The <see cref="JobDocumentSetStatus"/> containing any resulting status of the Job Document Set after the update. Note that any associated
    ///Initial Document Set or Job Document Set will have been automatically re-determined.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any associated exceptions.</exception>
    public JobDocumentSetStatus UpdateJobDocumentFields(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields)
    {
      var response = new JobDocumentSetStatus();

      try
      {
        ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
        ArgumentValidator.ValidateForNotNull("jobDocumentIdentity", jobDocumentIdentity);
        ArgumentValidator.ValidateForNotNull("fields", fields);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreDocumentSetServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IDocumentSetService service = coreServiceFactory.CreateChannel();
          Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
          // An empty core collection is created first because ConvertCollectionToCoreModel fills a
          // target collection that the caller supplies.
          Core.Model.DocumentSet.DocumentSetDocTypeFieldCollection coreFields = new Core.Model.DocumentSet.DocumentSetDocTypeFieldCollection();
          fields.ConvertCollectionToCoreModel(coreFields);
          Core.Model.Jobs.JobDocumentIdentity coreDocumentIdentity = jobDocumentIdentity.ConvertToCoreModel();

          // After the update the core service determines the Initial Document Set and Job Document
          // Set again, so the returned status may name a different set than before.
          var result = service.UpdateJobDocumentFields(sessionId, coreJobIdentity, coreDocumentIdentity, coreFields);
          response.ConvertFromCoreModel(result);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }
    #endregion
  }
}
