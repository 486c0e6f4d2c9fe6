/*
 * Exposes three signing-integration operations, each forwarding the caller's session id and
 * arguments to a new job or activity service created for that call, so nothing is kept between
 * calls. Only AddJobNote alters its input, stamping a fixed note type before passing it on; the
 * two completion methods pass their arguments through unchanged.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Server;
using DalsaTix.Common.CustomAttributes;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed lets WCF host this service whether or not ASP.NET compatibility mode is switched on.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SigningIntegrationService : DefaultSdkServiceBehavior, ISigningIntegrationService
    {
        #region ISigningIntegrationService Implementation
     
        public void AddJobNote(string sessionId, JobIdentity jobIdentity, NoteInfo noteInfo)
        {
            // This check must come before the assignment below, which would otherwise fail on a
            // null note.
            ArgumentValidator.ValidateForNotNull("noteInfo", noteInfo);
            // Any type id the caller set is overwritten, so every note added through this method
            // carries the same fixed type id.
            noteInfo.TypeId = "BFA2271830084C368E1DFB83418D464E";
            JobService jobService = new JobService();
            jobService.AddJobNote(sessionId, jobIdentity, noteInfo);
        }

        public void CompleteActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput)
        {
            // Each call creates its own ActivityService, so concurrent calls share no instance.
            var activityService = new ActivityService();
            activityService.CompleteActivityWithDocuments(sessionId, jobActivityIdentity, jobActivityWithDocumentsOutput);
        }


        public void CompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            var activityService = new ActivityService();
            activityService.CompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput);
        }

        #endregion

    }
}
