namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

	/// <summary>
	/// Used to represent monitor settings.
	/// Used by the re-processing monitor.
	/// </summary>
	[DataContract()]
	public class MonitorSettings
    {
		#region Constructors

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the resource idle time.
		/// </summary>
		/// <value>The resource idle time.</value>
		[DataMember()]
		public short ResourceIdleTime { get; set; }

		/// <summary>
		/// Gets or sets the resource idle period.
		/// </summary>
		/// <value>The resource idle period.</value>
		[DataMember()]
		public short ResourceIdlePeriod { get; set; }

		/// <summary>
		/// Gets or sets the monitor time in seconds.
		/// </summary>
		/// <value>The monitor time in seconds.</value>
		[DataMember()]
		public short MonitorTimeInSeconds { get; set; }

		/// <summary>
		/// Gets or sets the raise priority time in hours.
		/// </summary>
		[DataMember()]
		public int RaisePriorityTimeInHours { get; set; }

		#endregion
	}
}
