/*
 * Finds the live activity of a workflow job, either its pending activity or a manual activity
 * located through a stored reference. In the manual case, a business unit and operation are first
 * mapped to a process id and node name, and the lookup then searches the job for that node. Both
 * helpers are created from the service context on first use and kept; the setters can replace them
 * at any time.
 */
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using System.Diagnostics;

namespace Galtarix.ApAgility.Workflow
{
	public class ActivityLocator
	{
		private readonly ServiceContext serviceContext;
		private ActivityLookup activityLookup;
		private ManualActivityReferenceReader activityReferenceReader;

		public ActivityLocator (ServiceContext serviceContext)
		{
			this.serviceContext = serviceContext;
		}

		public LiveActivityInfo FindPendingActivity (int unitId, string operation, string jobId)
		{
			// Only the job id narrows this search; the other two criteria are passed as null.
			return ActivityLookup.FindPendingActivity (jobId, null, null);
		}

		public LiveActivityInfo FindManualActivityInCurrentProcess (int unitId, string operation, string jobId)
		{
			var manualActivityReference = FindReference (unitId, operation);
			return ActivityLookup.FindManualActivity (jobId, manualActivityReference.ProcessId, manualActivityReference.NodeName);
		}

		public void SetActivityLookup (ActivityLookup lookup)
		{
			activityLookup = lookup;
		}

		public void SetMannualActivityReferenceReader (ManualActivityReferenceReader reader)
		{
			activityReferenceReader = reader;
		}

		private ActivityLookup ActivityLookup
		{
			get
			{
				return activityLookup ??
					(activityLookup = new ActivityLookup (serviceContext.KtaContext));
			}
		}

		private ManualActivityReferenceReader ActivityReferenceReader
		{
			get
			{
				return activityReferenceReader ??
					(activityReferenceReader = new ManualActivityReferenceReader (serviceContext.ApaConnectionProvider));
			}
		}

		private ManualActivityReference FindReference (int unitId, string operation)
		{
			var reference = ActivityReferenceReader.GetActivityReference (unitId, operation);
			// A missing reference ends here with a typed exception, so callers never get null from
			// this method.
			if (reference == null)
				throw new ActivityReferenceNotFoundException (unitId, operation);

			Trace.TraceInformation ($"Activity reference for operation {operation} and business unit {unitId} - " +
				$"processId = {reference.ProcessId}, nodeId = {reference.NodeName}, buId = {reference.BusinessUnitId}, orgId = {reference.OrganizationId} ");
			return reference;
		}
	}
}
