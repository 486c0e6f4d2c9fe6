using System.Runtime.Serialization;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page image data
	/// </summary>
	public class PageImageData
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public PageImageData()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Image id
		/// </summary>
		[DataMember]
		public string ImageId { get; set; }

		/// <summary>
		/// Batch id
		/// </summary>
		[DataMember]
		public string BatchId { get; set; }

		/// <summary>
		/// Height
		/// </summary>
		[DataMember]
		public int Height { get; set; }

		/// <summary>
		/// Width
		/// </summary>
		[DataMember]
		public int Width { get; set; }

		/// <summary>
		/// Horizontal resolution
		/// </summary>
		[DataMember]
		public float HorizontalResolution { get; set; }

		/// <summary>
		/// Vertical resolution
		/// </summary>
		[DataMember]
		public float VerticalResolution { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Encrypts the fields of type string.
		/// </summary> 
		/// <param name="sessionId">session Id</param>
		/// <returns>Encrypted PageImageData</returns>
		public PageImageData EncryptProperties(string sessionId)
		{
			// An empty or null id is left as is, so the encrypted form is never produced for a
			// missing value.
			if (!string.IsNullOrEmpty(ImageId))
			{
				// The id is replaced in place with a form tied to this session; calling this twice
				// encrypts the already encrypted value again.
				ImageId = SymmetricEncryptionHelper.Encrypt(ImageId, sessionId);
			}

			// Returns the same instance so the call can be chained; no copy is made.
			return this;
		}
		#endregion
	}

}
