/*
 * Describes the inputs and outputs of a Kapow robot together with a last-modified timestamp.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.Kapow
{
	[DataContract]
	public class KapowRobotSignature
	{
		public KapowRobotSignature()
		{
			Initialize();
		}

		[DataMember]
		public KapowRobotInputCollection Inputs { get; set; }

		[DataMember]
		public KapowRobotOutputCollection Outputs { get; set; }

		[DataMember]
		public DateTime LastModifiedDate { get; set; }

		private void Initialize()
		{
			Inputs = new KapowRobotInputCollection();
			Outputs = new KapowRobotOutputCollection();
			// Uses the local current time. This runs before deserialization too, and the stored
			// date then replaces it if the stream has one.
			LastModifiedDate = DateTime.Now;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
