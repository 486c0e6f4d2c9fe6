/*
 * Builds a link to a job activity's form by wrapping the form address in a redirect parameter on a
 * root URL taken from a server variable.
 */
using Agility.Sdk.Model.Variables;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using System.Web;

namespace Galtarix.ApAgility.Workflow
{
	public class ActivityUrlBuilder
	{
		private readonly ServiceContext serviceContext;

		public ActivityUrlBuilder (ServiceContext serviceContext)
		{
			this.serviceContext = serviceContext;
		}

		public virtual string GetActivityUrl (LiveActivityInfo activityInfo)
		{
			var urlRoot = GetUrlPrefix ();

			return GetUrlFromParts (urlRoot, activityInfo.AssociatedFile, activityInfo.JobId, activityInfo.NodeId, activityInfo.EmbeddedProcessCount);
		}

		private string GetUrlPrefix ()
		{
			var variable = serviceContext.KtaContext.GetServerVariable (KtaVariables.EmailNotificationUrl, KtaVariables.EmailNotificationUrlHostName);
			var path = variable?.Value?.ToString ();

			// A missing or empty server variable is fatal, because no link can be built without
			// the root.
			if (string.IsNullOrEmpty (path))
				throw new ServiceException (KtaVariables.EmailNotificationUrlHostName + " server variable is not found");

			return path;
		}

		private string GetUrlFromParts (string baseUrl, string formName, string jobId, int nodeId, int epc)
		{
			var url = $"{formName}?JOB_ID={jobId}&EPC={epc}&NODE_ID={nodeId}";
			// Encoding the whole inner URL keeps its & and = from splitting the outer query; form
			// Review with JOB_ID J1, EPC 0 and NODE_ID 5 becomes
			// Review%3fJOB_ID%3dJ1%26EPC%3d0%26NODE_ID%3d5.
			url = HttpUtility.UrlEncode (url);
			return $"{baseUrl}?redirURL={url}";
		}
	}
}
