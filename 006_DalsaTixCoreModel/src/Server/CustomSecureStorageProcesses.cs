/*
 * Serializable server settings naming the processes that save and retrieve a security key,
 * retrieve credentials and retrieve a database connection, plus a flag for external key storage.
 */
using System;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class CustomSecureStorageProcesses
	{
		public CustomSecureStorageProcesses()
		{
			Initialize();
		}

		[DataMember]
		public ProcessIdentity SaveSecurityKeyProcess { get; set; }
		[DataMember]
		public ProcessIdentity RetrieveSecurityKeyProcess { get; set; }
		[DataMember]
		public ProcessIdentity RetrieveCredentialsProcess { get; set; }
		[DataMember]
		public ProcessIdentity RetrieveDBConnectionProcess { get; set; }
		/// <summary>
		/// Stays false after construction, because Initialize assigns nothing.
		/// </summary>
		[DataMember]
		public Boolean ExternalKeyStorage { get; set; }

		private void Initialize()
		{
		}
	}
}
