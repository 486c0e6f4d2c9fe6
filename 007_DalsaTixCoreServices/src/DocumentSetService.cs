/*
 * Exposes job document set operations as a service, each scoped to one job. Every method follows
 * one path: validate the session with View permission and no ACL, create a new
 * DocumentSetProcessor, and return whatever the processor produces for the given job. No state is
 * kept between calls because each call builds its own processor. Any failure, whether from
 * validation or processing, is turned into a fault by ExceptionHandler and rethrown.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Users;
using DalsaTix.Core.DocumentSet;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Allowed lets the service be hosted with ASP.NET compatibility mode either on or off.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DocumentSetService : DefaultServiceBehavior, IDocumentSetService
    {
        /// <summary>
        /// Gets the job document set.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>
        /// Returns job document set for specific job
        /// </returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.UserNotLoggedIn"/> : User session has expired or is null.
        /// 2. <see cref="ErrorCode.AuthNoPermission"/> : User does not have permission to view job document set.
        /// 3. <see cref="ErrorCode.ItemNotFound"/> : Job document set for specific job not found.
        /// </exception>
        public JobDocumentSet GetJobDocumentSet(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                #region Validation

                // The session is checked before any processor is created, so an invalid or expired
                // session stops the call with no document set work done; sessionId is passed by
                // ref, so Validate may replace it.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                #endregion

                var documentSetModule = new DocumentSetProcessor();
                // The processor looks up the set by job identity; a missing set surfaces as
                // ItemNotFound through the catch below.
                return documentSetModule.GetJobDocumentSet(jobIdentity);
            }
            catch (Exception ex)
            {
                // Every exception, including those from validation, is converted here, so callers
                // receive a fault rather than a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds one document to the job's set and returns the resulting set status.
        /// </summary>
        public JobDocumentSetStatus AddJobDocument(string sessionId, JobIdentity jobIdentity, JobDocument jobDocument)
        {
            try
            {
                #region Validation

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                #endregion

                var documentSetModule = new DocumentSetProcessor();
                return documentSetModule.AddJobDocument(jobIdentity, jobDocument);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes the document with the given identity from the job's set and returns the
        /// resulting set status.
        /// </summary>
        public JobDocumentSetStatus RemoveJobDocument(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity)
        {
            try
            {
                #region Validation

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                #endregion

                var documentSetModule = new DocumentSetProcessor();
                return documentSetModule.RemoveJobDocument(jobIdentity, jobDocumentIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Applies the given field values to one document in the job's set and returns the
        /// resulting set status.
        /// </summary>
        public JobDocumentSetStatus UpdateJobDocumentFields(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields)
        {
            try
            {
                #region Validation

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                #endregion

                var documentSetModule = new DocumentSetProcessor();
                return documentSetModule.UpdateJobDocumentFields(jobIdentity, jobDocumentIdentity, fields);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Evaluates the whole document set of the job without passing a document, and returns its
        /// status.
        /// </summary>
        public JobDocumentSetStatus EvaluateJobDocumentSet(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                #region Validation

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                #endregion

                var documentSetModule = new DocumentSetProcessor();
                return documentSetModule.EvaluateJobDocumentSet(jobIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
