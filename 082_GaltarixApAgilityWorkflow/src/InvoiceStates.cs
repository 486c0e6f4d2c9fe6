/*
 * String names for the invoice workflow states: exception, coding and approval.
 */
namespace Galtarix.ApAgility.Workflow
{
	public class InvoiceStates
	{
		public const string ExceptionProcessing = "Exception";

		public const string Coding = "Invoice Coding";

		public const string Approval = "Approval";
	}
}
