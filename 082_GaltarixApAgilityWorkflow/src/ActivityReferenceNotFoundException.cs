/*
 * Thrown when no manual activity reference exists for a business unit and operation; both values
 * stay readable as properties.
 */
using Galtarix.ApAgility.Model;

namespace Galtarix.ApAgility.Workflow
{
	public class ActivityReferenceNotFoundException : ServiceException
	{
		public ActivityReferenceNotFoundException (int businessUnitId, string operation) :
			base ($"Activity information for operation {operation} and business unit {businessUnitId} is not found.")
		{
			BusinessUnitId = businessUnitId;
			Operation = operation;
		}

		public int BusinessUnitId { get; }

		public string Operation { get; }
	}
}
