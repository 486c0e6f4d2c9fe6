using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
	#region SMTPServerSettings

	/// <summary>
	///  Defines the information required to start the SMTP email server.
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP", Justification = "ok")]
	public class SMTPServerSettings
	{
        /// <summary>
        /// Every setting is a string or short with no default, so port and address validation is
        /// left to whoever starts the server.
        /// </summary>
        public SMTPServerSettings()
        {

        }
        /// <summary>
        ///  Gets or sets the port number through which to communicate.
        /// </summary>
        [DataMember]
		public string SmtpPort { get; set; }

		/// <summary>
		///  Gets or sets the local IP of this compuer.
		/// </summary>
		[DataMember]
		public string LocalIP { get; set; }

		/// <summary>
		///  Gets or sets a flag indicating whether SSL is enabled or disabled.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SSL", Justification = "ok")]
		[DataMember]
		public short SSLActive { get; set; }

		/// <summary>
		///  Gets or sets the name of this computer.
		/// </summary>
		[DataMember]
		public string OwnComputerName { get; set; }
	}
	#endregion SMTPServerSettings
}
