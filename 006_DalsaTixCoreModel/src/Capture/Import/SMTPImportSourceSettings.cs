using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;


using DalsaTix.Core.Model.Resources;


namespace DalsaTix.Core.Model.Capture.Import
{
	#region SMTPImportSourceSettings

	/// <summary>
	///  This class defines an email import source.
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP", Justification = "Ok")]
	public class SMTPImportSourceSettings : ActiveImportSourceSettings
	{
		/// <summary>
		///  Gets or sets the email address to which connections will be made.
		/// </summary>
		[DataMember]
		public string EmailAddress { get; set; }

		/// <summary>
		///  Gets or sets a flag specifying whether or not the body of the email should be treated as an attachment.  If this flag is specified then the email
		/// type and resource defined in the base class are required.
		/// </summary>
		[DataMember]
		public bool TreatBodyAsAttachment { get; set; }

		/// <summary>
		///  Gets or sets a flag specifying whether metadata gathered from an email should be prepended to the attached document, if the document can be written to
		/// as defined via the <see cref="DalsaTix.Core.Model.Capture.Enumerations.FileFormat"/> enumeration.  Only documents that
		/// are not required to be converted for having additional metadata prepended will be allow such.
		/// </summary>
		[DataMember]
		public bool PrependEmailMetadata { get; set; }

    }
	#endregion SMTPImportSourceSettings
}
