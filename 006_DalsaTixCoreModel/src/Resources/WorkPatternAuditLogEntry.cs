using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// DayOfWeek and DayOfWeekName are stored separately. Nothing here derives one from the other
	/// or keeps them in step.
	/// </summary>
	[DataContract]
	public class WorkPatternAuditLogEntry
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WorkPatternAuditLogEntry"/> class.
		/// </summary>
		public WorkPatternAuditLogEntry()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		/// <value>The date.</value>
		[DataMember]
		public DateTime Date { get; set; }

		/// <summary>
		/// Gets or sets the name of the resource.
		/// </summary>
		/// <value>The name of the resource.</value>
		[DataMember]
		public string ResourceName { get; set; }
		
		/// <summary>
		/// Gets or sets the day of week.
		/// </summary>
		/// <value>The day of week.</value>
		[DataMember]
		public short DayOfWeek { get; set; }

		/// <summary>
		/// Gets or sets the name of the day of week.
		/// </summary>
		/// <value>The name of the day of week.</value>
		[DataMember]
		public string DayOfWeekName { get; set; }

		/// <summary>
		/// Gets or sets the name of the work pattern.
		/// </summary>
		/// <value>The name of the work pattern.</value>
		[DataMember]
		public string WorkPatternName { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Converts <see cref="ResourceName"/> to string.
		/// </summary>
		/// <returns>String representation of the object.</returns>
		public override string ToString()
		{
			// Returns null when ResourceName has not been set.
			return ResourceName;
		}

		/// <summary>
		/// Sets nothing. Date starts as DateTime.MinValue, DayOfWeek starts at 0, and every string
		/// starts null.
		/// </summary>
		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
