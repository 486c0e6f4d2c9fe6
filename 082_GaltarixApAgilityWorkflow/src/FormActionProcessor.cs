/*
 * Runs workflow actions against the job service. It can raise a job's priority, describe an
 * activity in a given status or test whether one exists, and rebuild an organization's form
 * variants. Variant generation reads field settings through FormFieldReader into three separate
 * element collections. Each of the three variants of one form is then updated if it already
 * exists, or added if it does not. Job and form calls go through the ServiceContext inherited from
 * the base class.
 */
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Forms.FormVariants;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Resources;
using Galtarix.ApAgility.Model;
using System;
using System.Diagnostics;
using System.Linq;

namespace Galtarix.ApAgility.Workflow
{
	public class FormActionProcessor : ServiceProcessor
	{
		/// <summary>
		/// One trace source is shared by all instances; verbose messages record intermediate
		/// values, and a warning records a missing activity.
		/// </summary>
		private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.Workflow");

		public FormActionProcessor(string sessionId) : base(sessionId)
        {
        }

		/// <summary>
		/// Raises the priority by one, capped at 10: 4 becomes 5, while 9 and 10 both become 10.
		/// The result always reports success and carries the old and new values as text in
		/// ErrorMessage, for example "4 next 5".
		/// </summary>
		public UpdateJobPriorityResult UpdateJobPrioriry (string jobId)
		{
			var filter = new JobHistoryFilter ();
			var jobProperties = ServiceContext.KtaContext.GetJobProperties2 (jobId, filter);
			short newPriority = (short)(jobProperties.Priority + 1);
			if (newPriority > 10)
			{
				newPriority = 10;
			}

			TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Current priority {jobProperties.Priority}, new priority {newPriority}");
			ServiceContext.KtaContext.UpdateJobPriority (jobId, newPriority);
			var jobInfoMsg = $"{jobProperties.Priority} next {newPriority}";

			return new UpdateJobPriorityResult () { Success = true, ErrorMessage = jobInfoMsg };
		}

		/// <summary>
		/// Describes the first activity of the job in the given status; the status is narrowed to
		/// short for the service call.
		/// </summary>
		public ActivityDetails GetActivityDetails (string jobId, int activityType)
		{
			var activityDetails = new ActivityDetails ();
			JobActivityInfo activity = ServiceContext.KtaContext.GetActivitiesInJobWithStatus(jobId, (short)activityType).FirstOrDefault();
			// With no matching activity, the returned details keep their default values: zero node
			// id and count, and null names.
			if (activity != null)
			{
				activityDetails.NodeId = activity.NodeId;
				activityDetails.ActivityName = activity.NodeName;
				activityDetails.EmbeddedProcessCount = activity.EmbeddedProcessCount;
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Activity name: {activityDetails.ActivityName}, node id: {activityDetails.NodeId}, epc: {activityDetails.EmbeddedProcessCount}");

				// Resources are queried for that same node id and embedded process count, and only
				// the first one returned is copied.
				var resources = ServiceContext.KtaContext.GetActivityUsableResources (jobId, activityDetails.NodeId, activityDetails.EmbeddedProcessCount);
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Number of resources on activity: {resources.Count}");
				var resource = resources.FirstOrDefault ();
				if (resource != null)
				{
					activityDetails.OriginalResourceId = resource.Id;
					activityDetails.OriginalResourceName = resource.Name;
					TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Resource name: {activityDetails.OriginalResourceName}, id: {activityDetails.OriginalResourceId}");
				}
			}
			else
				TraceSource.TraceEvent (TraceEventType.Warning, 0, "Activity is not found");

			return activityDetails;
		}

		/// <summary>
		/// True when the job has at least one activity in the given status.
		/// </summary>
		public bool IsActivityTaken (string jobId, int activityType)
		{
			var activity = ServiceContext.KtaContext.GetActivitiesInJobWithStatus (jobId, (short)activityType);
			TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Activity is taken: {activity.Count > 0}");
			return activity.Count > 0;
		}

		/// <summary>
		/// Creates or updates three variants of formName for an organization, named
		/// {formName}_{orgId}_Exception, _CodingApproval and _CommentHold; with formName Invoice
		/// and orgId 7, the first is Invoice_7_Exception. Only the status text of the last variant
		/// is returned, because each step overwrites generationStatus.
		/// </summary>
		public string GenerateFormVariant (int orgId, string formName)
		{
			string generationStatus = null;
			var exceptionVariantName = $"{formName}_{orgId}_Exception";
			var codingApprovalVariantName = $"{formName}_{orgId}_CodingApproval";
			var commentHoldVariantName = $"{formName}_{orgId}_CommentHold";

			var provider = new FormFieldReader (ServiceContext.ApaConnectionProvider);
			var formVariantElements = new FormVariantElements { DesktopFormElements = new FormVariantElementCollection () };
			provider.ReadExceptionFields (orgId, formVariantElements.DesktopFormElements);
			TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Number of read fields: {formVariantElements.DesktopFormElements.Count}");

			var variantIdentity = FormVariantExists (formName, exceptionVariantName);
			// A variant counts as existing only when its identity has a non-empty Id; otherwise it
			// is added.
			if (!string.IsNullOrEmpty (variantIdentity?.Id))
			{
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, "Updating variant for Exception form");
				ServiceContext.KtaContext.UpdateFormVariant (formName, exceptionVariantName, exceptionVariantName, null, formVariantElements);
				// The reported version is the version read before the update plus one; the service
				// is not queried again.
				variantIdentity.Version++;
				generationStatus = $"Form variant for Exception updated id: {variantIdentity.Id}, version: {variantIdentity.Version}";
			}
			else
			{
				variantIdentity = ServiceContext.KtaContext.AddFormVariant (formName, exceptionVariantName, exceptionVariantName, formVariantElements);
				generationStatus = $"Form variant Exception created id: {variantIdentity.Id}, version: {variantIdentity.Version}";
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, generationStatus);
			}

			// A fresh collection is needed so that fields from the previous variant are not
			// carried into this one.
			formVariantElements = new FormVariantElements { DesktopFormElements = new FormVariantElementCollection () };
			provider.ReadCodingApprovalFields (orgId, formVariantElements.DesktopFormElements);
			TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Number of read fields: {formVariantElements.DesktopFormElements.Count}");

			variantIdentity = FormVariantExists (formName, codingApprovalVariantName);
			if (!string.IsNullOrEmpty (variantIdentity?.Id))
			{
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, "Updating variant for Exception form");
				ServiceContext.KtaContext.UpdateFormVariant (formName, codingApprovalVariantName, codingApprovalVariantName, null, formVariantElements);
				variantIdentity.Version++;
				generationStatus = $"Form variant for Exception updated id: {variantIdentity.Id}, version: {variantIdentity.Version}";
			}
			else
			{
				variantIdentity = ServiceContext.KtaContext.AddFormVariant (formName, codingApprovalVariantName, codingApprovalVariantName, formVariantElements);
				generationStatus = $"Form variant Exception created id: {variantIdentity.Id}, version: {variantIdentity.Version}";
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, generationStatus);
			}

			formVariantElements = new FormVariantElements { DesktopFormElements = new FormVariantElementCollection () };
			provider.ReadCommentHoldFields (orgId, formVariantElements.DesktopFormElements);
			TraceSource.TraceEvent (TraceEventType.Verbose, 0, $"Number of read fields: {formVariantElements.DesktopFormElements.Count}");

			variantIdentity = FormVariantExists (formName, commentHoldVariantName);
			if (!string.IsNullOrEmpty (variantIdentity?.Id))
			{
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, "Updating variant for Exception form");
				ServiceContext.KtaContext.UpdateFormVariant (formName, commentHoldVariantName, commentHoldVariantName, null, formVariantElements);
				variantIdentity.Version++;
				generationStatus = $"Form variant for Exception updated id: {variantIdentity.Id}, version: {variantIdentity.Version}";
			}
			else
			{
				variantIdentity = ServiceContext.KtaContext.AddFormVariant (formName, commentHoldVariantName, commentHoldVariantName, formVariantElements);
				generationStatus = $"Form variant Exception created id: {variantIdentity.Id}, version: {variantIdentity.Version}";
				TraceSource.TraceEvent (TraceEventType.Verbose, 0, generationStatus);
			}

			return generationStatus;
		}

		/// <summary>
		/// Joins ids with a comma and a space: ["12", "15", "20"] gives "12, 15, 20". A single id
		/// is returned unchanged, and null or empty input gives an empty string.
		/// </summary>
		public string ConcatenateLineIds (string[] lineIds)
		{
			string outcome = string.Empty; 
			// Aggregate without a seed throws on an empty sequence, so the length check is
			// required.
			if ((lineIds != null) && (lineIds.Length > 0))
			{
				outcome = lineIds.Aggregate ((accumulate, line) => $"{accumulate}, {line}");
			}

			return outcome;
		}

		/// <summary>
		/// Returns the identity of the named form variant; callers treat a null identity or an
		/// empty Id as not found.
		/// </summary>
		private VariantIdentity FormVariantExists (string formName, string variantName)
		{
			return ServiceContext.KtaContext.GetFormVariant (formName, variantName).VariantIdentity;
		}
	}
}
