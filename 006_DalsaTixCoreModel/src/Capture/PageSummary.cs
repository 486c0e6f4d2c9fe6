using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page Summary
	/// </summary>
	[DataContract]
	public class PageSummary : ImageSummary
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public PageSummary()
		{
			// Barcodes starts as an empty collection so callers can add to it without a null
			// check.
			Initialize();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// page index
		/// </summary>
		[DataMember]
		public int Index { get; set; }

		/// <summary>
		/// sheet Id
		/// </summary>
		[DataMember]
		public string SheetId { get; set; }

		/// <summary>
		/// Whether the page belongs to front or back of a sheet
		/// </summary>
		[DataMember]
		public bool IsFront { get; set; }

		/// <summary>
		/// Page rotation type.
		/// </summary>
		/// <seealso cref="PageRotationType"/>
		[DataMember]
		public short RotationType { get; set; }

		/// <summary>
		/// Barcode collection
		/// </summary>
		[DataMember]
		public BarcodeCollection Barcodes { get; set; }
		#endregion

		#region Private Methods

		private void Initialize()
		{
			Barcodes = new BarcodeCollection();
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Constructors do not run during deserialization; this keeps Barcodes non-null when
			// the message has no barcodes.
			this.Initialize();
		}
		#endregion
	}
}
