/*
 * Sets FormType to MFPScanCNJForm when the form is constructed and again before it is
 * deserialized, because data-contract deserialization does not run constructors.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms
{
	[DataContract]
	public class MFPScanCNJForm : MFPForm
	{
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "the call is to ovverriden method, not virtual method")]
		public MFPScanCNJForm ()
		{
			this.Initialize ();
		}

		/// <summary>
		/// The constructor and OnDeserializing both call this, so either way of creating the form
		/// sets the same type.
		/// </summary>
		private void Initialize ()
		{
			this.FormType = Enumerations.FormType.MFPScanCNJForm;
		}

		[OnDeserializing]
		private void OnDeserializing (StreamingContext context)
		{
			this.Initialize ();
		}
	}
}
