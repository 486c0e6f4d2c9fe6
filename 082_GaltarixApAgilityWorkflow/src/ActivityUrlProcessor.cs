/*
 * Turns an invoice id and an optional operation into the URL of the invoice's manual activity
 * form. The invoice is read and verified, and a missing operation falls back to the invoice's
 * current state. The inherited lookup then finds the activity, and the URL builder formats the
 * link.
 */
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.ObjectModel;
using System.Diagnostics;

namespace Galtarix.ApAgility.Workflow
{
	public class ActivityUrlProcessor : ServiceProcessor
	{
		private ActivityUrlBuilder activityUrlBuilder;

		public ActivityUrlProcessor (string sessionId) : base (sessionId)
		{
		}

		public string GetActivityUrl (int invoiceId, string operation)
		{
			var invoice = ReadInvoiceWorkflowData (invoiceId, true);
			VerifyInvoice (invoice, true, true, true);

			if (string.IsNullOrEmpty (operation))
			{
				operation = invoice.CurrentState;
			}
	  
			// Value requires the invoice to carry a business unit id; a null id throws here.
			var unitId = invoice.BusinessUnitId.Value;

			var activityInfo = FindManualActivityInCurrentProcess (unitId, operation, invoice.JobId);
			if (activityInfo == null)
			{
				throw new ServiceException ($"Manual activity ID for invoice {invoiceId}, operation'{operation}' not found");
			}

			Trace.TraceInformation ($"Activity Parameter - jobId={activityInfo.JobId} nodeId={activityInfo.NodeId}, epc={activityInfo.EmbeddedProcessCount} associatedFile={activityInfo.AssociatedFile}");
			return ActivityUrlBuilder.GetActivityUrl (activityInfo);
		}
		public void SetActivityUrlBuilder (ActivityUrlBuilder urlBuilder)
		{
			activityUrlBuilder = urlBuilder;
		}

		private ActivityUrlBuilder ActivityUrlBuilder
		{
			get
			{
				// When no builder was injected, a new one is made on every access rather than
				// kept.
				return activityUrlBuilder ?? new ActivityUrlBuilder (ServiceContext);
			}
		}
	}
}
