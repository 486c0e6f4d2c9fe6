using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	[SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
	public class ResourceOnLoan : System.IComparable<ResourceOnLoan>
	{
		//needed for construct by serialization
		public ResourceOnLoan()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the ResourceIdentity data member.
		/// </summary>
		/// <value>The Identity.</value>
		[DataMember]
		public ResourceIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the Server Identity data member.
		/// </summary>
		/// <value>The Server.</value>
		[DataMember]
		public ServerIdentity Server { get; set; }

		/// <summary>
		/// Gets or sets the on loan to group (ResourceIdentity) data member.
		/// </summary>
		/// <value>The on loan to group.</value>
		[DataMember]
		public ResourceIdentity OnLoanToGroup { get; set; }

		/// <summary>
		/// Gets or sets the on loan date data member.
		/// </summary>
		/// <value>The on loan date.</value>
		[DataMember]
		public System.DateTime? OnLoanDate { get; set; }

		/// <summary>
		/// Gets or sets the email address.
		/// </summary>
		/// <value>The email address.</value>
		[DataMember]
		public string EmailAddress { get; set; }

		/// <summary>
		/// Gets or sets the total duration in minutes.
		/// </summary>
		/// <value>The total duration in minutes.</value>
		[DataMember]
		public long TotalDurationInMinutes { get; set; }
			
		/// <summary>
		/// Gets or sets the duration hours.
		/// </summary>
		/// <value>The duration hours.</value>
		[DataMember]
		public short DurationHours { get; set; }

		/// <summary>
		/// Gets or sets the duration mins.
		/// </summary>
		/// <value>The duration mins.</value>
		[DataMember]
		public short DurationMins { get; set; }

		/// <summary>
		/// Gets or sets the day of week.
		/// </summary>
		/// <value>The day of week.</value>
		[DataMember]
		public short DayOfWeek { get; set; }

		/// <summary>
		/// Sorts by Identity.Name, ignoring case, with an ordinal comparison. Name is not set by
		/// Initialize, and string.Compare places a null Name before any other name.
		/// </summary>
		public int CompareTo(ResourceOnLoan other)
		{
			ArgumentValidator.ValidateForNotNull("other", other);
			return string.Compare(Identity.Name, other.Identity.Name, System.StringComparison.OrdinalIgnoreCase);
		}

		private void Initialize()
		{
			Identity = new ResourceIdentity();
			// A new Identity.Id is generated on every construction and again before
			// deserialization. When a payload carries Identity, the payload's value replaces the
			// generated one.
			Identity.Id = BinaryConverter.GenerateGuid();
			Server = new ServerIdentity();
			// Server defaults to GlobalSettings.ServerId. A record built here belongs to the local
			// server unless a caller or payload sets Server.
			Server.Id = GlobalSettings.ServerId;
			OnLoanToGroup = new ResourceIdentity();
			TotalDurationInMinutes = 0;
			DurationHours = 0;
			DurationMins = 0;
		}

		/// <summary>
		/// Runs before members are read, because the serializer skips the constructor. It
		/// regenerates Identity.Id and resets Server, which the payload may then overwrite.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
