/*
 * Data contract holding the forms for four capture stages (scan, validation, verification and
 * document review), each as a FormIdentity; GetCaptureFormsCollection gathers them into one
 * collection.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class CaptureForms
	{
		public CaptureForms()
		{
		}

		[DataMember]
		public FormIdentity ScanForm { get; set; }

		[DataMember]
		public FormIdentity ValidationForm { get; set; }

		[DataMember]
		public FormIdentity VerificationForm { get; set; }

		[DataMember]
		public FormIdentity DocumentReviewForm { get; set; }

		/// <summary>
		/// A method rather than a property because it builds a new collection on every call, so
		/// adding to or removing from the result never changes these four properties.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Needed")]
		public FormIdentityCollection GetCaptureFormsCollection()
		{
			FormIdentityCollection formIdentityCollection = new FormIdentityCollection();

			formIdentityCollection.AddUniqueForm(ScanForm);
			formIdentityCollection.AddUniqueForm(ValidationForm);
			formIdentityCollection.AddUniqueForm(VerificationForm);
			formIdentityCollection.AddUniqueForm(DocumentReviewForm);

			return formIdentityCollection;
		}
	}
}
