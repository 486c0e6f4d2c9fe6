using System;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class ResourceAvailabilityFilter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceAvailabilityFilter"/> class.
		/// </summary>
		public ResourceAvailabilityFilter()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the group id.
		/// </summary>
		/// <value>The group id.</value>
		[DataMember]
		public ResourceIdentity OnLoanGroupResource { get; set; }

		/// <summary>
		/// Gets or sets the process id.
		/// </summary>
		/// <value>The process id.</value>
		[DataMember]
		public ProcessIdentity Process { get; set; }

		/// <summary>
		/// Gets or sets the skill level.
		/// </summary>
		/// <value>The skill level.</value>
		[DataMember]
		public short SkillLevel { get; set; }

		/// <summary>
		/// Gets or sets the start date.
		/// </summary>
		/// <value>The start date.</value>
		[DataMember]
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// Gets or sets the end date.
		/// </summary>
		/// <value>The end date.</value>
		[DataMember]
		public DateTime? EndDate { get; set; }


		/// <summary>
		/// SkillLevel defaults to 1, not 0. OnLoanGroupResource, Process and both dates stay null
		/// until set.
		/// </summary>
		private void Initialize()
		{
			SkillLevel = 1;
		}

		/// <summary>
		/// Reapplies the SkillLevel default, because the serializer skips the constructor. A
		/// payload without SkillLevel yields 1.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
