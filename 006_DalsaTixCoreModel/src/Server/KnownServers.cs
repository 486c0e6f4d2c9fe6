namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

	/// <summary>
	/// Represents a known server.
	/// </summary>
	[DataContract()]
	public class KnownServers
	{
		#region Constructors

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the server ID.
		/// </summary>
		/// <value>The server ID.</value>
		[DataMember()]
		public string ServerId { get; set; }

		/// <summary>
		/// Gets or sets the name of the server.
		/// </summary>
		/// <value>The name of the server.</value>
		[DataMember()]
		public string ServerName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether local server.
		/// </summary>
		/// <value><c>true</c> if local server; otherwise, <c>false</c>.</value>
		[DataMember()]
		public bool IsLocal { get; set; }

		/// <summary>
		/// Gets or sets the server location.
		/// </summary>
		/// <value>The server location.</value>
		[DataMember()]
		public string ServerLocation { get; set; }
		
		#endregion

	}
}
