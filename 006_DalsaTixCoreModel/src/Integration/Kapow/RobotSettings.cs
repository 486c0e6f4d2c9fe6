/*
 * Holds the settings for running a Kapow robot: the integration site, the project and the queueing
 * options.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Integration.Kapow
{
	[DataContract]
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
	public class RobotSettings
	{
		public RobotSettings()
		{
			Initialize();
		}

		[DataMember]
		public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

		[DataMember]
		public KapowProjectIdentity ProjectIdentity { get; set; }

		[DataMember]
		public bool AddToQueue { get; set; }

		[DataMember]
		public int QueuePriority { get; set; }

		[DataMember]
		public int QueueTimeout { get; set; }

		/// <summary>
		/// Only the two identity objects are created. AddToQueue stays false, and QueuePriority and
		/// QueueTimeout stay 0, unless set or read from the stream.
		/// </summary>
		private void Initialize()
		{
			IntegrationSiteIdentity = new IntegrationSiteIdentity();
			ProjectIdentity = new KapowProjectIdentity();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		/// <summary>
		/// Constructors are skipped during data contract deserialization, so this supplies the
		/// identity defaults first.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
