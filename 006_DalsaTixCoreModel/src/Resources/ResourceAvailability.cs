using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// This class does not implement IComparable&lt;T&gt;, so CompareTo is used only when called
	/// directly, for example through a Comparison delegate.
	/// </summary>
	[DataContract]
	public class ResourceAvailability
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceAvailability"/> class.
		/// </summary>
		public ResourceAvailability()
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
		/// Gets or sets the time available.
		/// </summary>
		/// <value>The time available.</value>
		[DataMember]
		public TimePeriod TimeAvailable { get; set; }

		/// <summary>
		/// Gets or sets the process id count.
		/// </summary>
		/// <value>The process id count.</value>
		[DataMember]
		public int ProcessIdCount { get; set; }

		/// <summary>
		/// Orders by ResourceIdentity.Id using an ordinal, case-insensitive comparison, so the
		/// order does not depend on the current culture. Both sides need a non-null
		/// ResourceIdentity, which Initialize supplies.
		/// </summary>
		public int CompareTo(ResourceAvailability other)
		{
			ArgumentValidator.ValidateForNotNull("other", other);
			return String.Compare(ResourceIdentity.Id, other.ResourceIdentity.Id, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// ResourceIdentity, IndividualWorkLoad and TimeAvailable always exist after construction
		/// or deserialization. The int members start at 0.
		/// </summary>
		private void Initialize()
		{
			ResourceIdentity = new ResourceIdentity();
			IndividualWorkLoad = new TimePeriod(0);
			TimeAvailable = new TimePeriod(0);
		}

		/// <summary>
		/// Runs before members are read, because the serializer skips the constructor.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
