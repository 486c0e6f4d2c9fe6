/*
 * Holds search criteria for data models: category, search text, owner, status and version, with
 * flags beside the status and version values.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataModelFilter
	{
		public DataModelFilter()
		{
            this.Initialize();
		}

		[DataMember]
		public CategoryIdentity Category { get; set; }
		[DataMember]
		public string SearchText { get; set; }
		[DataMember]
		public string OwnerId { get; set; }
		[DataMember]
		public DataModelStatus Status { get; set; }
		[DataMember]
		public bool UseStatus { get; set; }
		[DataMember]
		public bool UseVersion { get; set; }
		[DataMember]
		public double Version { get; set; }
		/// <summary>
		/// The status defaults to Released, but UseStatus, UseVersion and Version keep false and
		/// zero, so a new filter has both flags off.
		/// </summary>
		private void Initialize()
		{
			this.Category = new CategoryIdentity();
			this.SearchText = string.Empty;
			this.OwnerId = string.Empty;
			this.Status = DataModelStatus.Released;
		}
	}
}
