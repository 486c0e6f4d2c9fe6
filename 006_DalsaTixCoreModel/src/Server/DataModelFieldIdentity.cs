/*
 * Names a data model field by Id, Name and DisplayName, all of which start as empty strings.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataModelFieldIdentity
	{
		public DataModelFieldIdentity()
		{
            this.Initialize();
		}

		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string DisplayName { get; set; }
		/// <summary>
		/// Only the constructor calls this, so a deserialized instance keeps null for any missing
		/// member.
		/// </summary>
		private void Initialize()
		{
			this.Id = string.Empty;
			this.Name = string.Empty;
			this.DisplayName = string.Empty;
		}
	}
}
