/*
 * Identifies a data model by Id, numeric Version and Name, which start as empty, zero and empty.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataModelIdentity
	{
		public DataModelIdentity()
		{
            this.Initialize();
		}

		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public double Version { get; set; }
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// Version is a double, so 0d is the starting value, not a missing marker.
		/// </summary>
		private void Initialize()
		{
			this.Id = string.Empty;
			this.Version = 0d;
			this.Name = string.Empty;
		}
	}
}
