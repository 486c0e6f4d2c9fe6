using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class OnLoanResourceAvailability
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="OnLoanResourceAvailability"/> class.
		/// </summary>
		public OnLoanResourceAvailability()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the resource identity.
		/// </summary>
		/// <value>The resource identity.</value>
		[DataMember]
		public ResourceIdentity ResourceIdentity { get; set; }

		/// <summary>
		/// Gets or sets the time available total seconds.
		/// </summary>
		/// <value>The time available total seconds.</value>
		[DataMember]
		public int TimeAvailableTotalSeconds { get; set; }

		/// <summary>
		/// Gets or sets the individual work load total seconds.
		/// </summary>
		/// <value>The individual work load total seconds.</value>
		[SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
		[DataMember]
		public int IndividualWorkLoadTotalSeconds { get; set; }

		/// <summary>
		/// Gets or sets the individual work load.
		/// </summary>
		/// <value>The individual work load.</value>
		[SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
		[DataMember]
		public TimePeriod IndividualWorkLoad { get; set; }

		/// <summary>
		/// Gets or sets the individual activity count.
		/// </summary>
		/// <value>The individual activity count.</value>
		[DataMember]
		public int IndividualActivityCount { get; set; }

		/// <summary>
		/// Gets or sets the total duration in minutes.
		/// </summary>
		/// <value>The total duration in minutes.</value>
		[DataMember]
		public int TotalDurationInMinutes { get; set; }

		/// <summary>
		/// Gets or sets the duration.
		/// </summary>
		/// <value>The duration.</value>
		[DataMember]
		public TimePeriod Duration { get; set; }

		/// <summary>
		/// Gets or sets the time available.
		/// </summary>
		/// <value>The time available.</value>
		[DataMember]
		public TimePeriod TimeAvailable { get; set; }

		/// <summary>
		/// Gives every reference member an instance so nested fields can be read without null
		/// checks. The int totals and counts are not set here and start at 0.
		/// </summary>
		private void Initialize()
		{
			ResourceIdentity = new ResourceIdentity();
			IndividualWorkLoad = new TimePeriod();
			Duration = new TimePeriod();
			TimeAvailable = new TimePeriod();
		}

		/// <summary>
		/// DataContractSerializer builds the object without running the constructor, so this hook
		/// reapplies the defaults before members are read. A member missing from the payload keeps
		/// the value set here instead of null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
