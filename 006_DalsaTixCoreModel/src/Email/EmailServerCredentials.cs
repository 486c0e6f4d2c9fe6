using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Email
{
	/// <summary>
	/// Defines the credentials required to authenticate with the email server.
	/// </summary>
	[DataContract]
	public class EmailServerCredentials
	{
		/// <summary>
		/// Gets and sets the user name of the account used to authenticate against an email server.
		/// </summary>
		[DataMember]
		public String UserName { get; set; }

		/// <summary>
		/// Gets and sets the password for the <see cref="UserName"/> account used to authenticate against an email server.
		/// </summary>
		[DataMember]
		public String Password { get; set; }

		/// <summary>
		/// Indicates whether windows authentication is to be used for authenticating against an email server 
		/// </summary>
		[DataMember]        
		public Boolean UseWindowsAuthentication { get; set; }

		/// <summary>
		/// The OAuth Server / Tenant to use, allowing for TE to use a different OAuth tenant
		/// to access EWS Service even if TE is configured for a different tenant.
		/// </summary>
        [DataMember]
		public Core.Model.OAuthServer.OAuthServerIdentity OAuthServerIdentity { get; set; }
	}
}
