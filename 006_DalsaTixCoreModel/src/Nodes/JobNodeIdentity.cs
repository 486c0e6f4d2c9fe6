/*
 * Identifies a node inside a job by job id, node id and node name, and carries an embedded process
 * count. Reading NodeId while it is zero and automatic population is on asks the job service for
 * the identity. The reply overwrites the node id, name and job id. Serializing turns population
 * off first, and deserializing resets every field, including turning population back on.
 */
#region NameSpaces

using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Factories;
using Agility.Common.Validation;

#endregion  NameSpaces

namespace DalsaTix.Core.Model.Nodes
{
	[DataContract]
	public class JobNodeIdentity
	{
		#region Member variables

		private string jobId = string.Empty;
		private short nodeId = 0;
		private string nodeName = string.Empty;
		private short embeddedProcessCount = 0;
		/// <summary>
		/// Not a data member, so it is never sent; Initialize sets it back to true when an instance
		/// is deserialized.
		/// </summary>
		private bool automaticallyPopulate = true;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the node identifier.
		/// </summary>
		/// <value>The node identifier.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "NodeId", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobNodeIdentity", Justification = "This is required for logging")]
		public short NodeId
		{
			get
			{
				// The service is asked only when the stored id is zero. Any other value, negative
				// ones included, is returned as stored. The lookup also needs a non-empty job id
				// or node name.
				if (automaticallyPopulate && nodeId == 0)
				{
					if ((string.IsNullOrEmpty(this.jobId) == false) || (string.IsNullOrEmpty(this.nodeName) == false))
					{ 
						Logger.LogMessage("JobNodeIdentity.NodeId - get NodeId via automaticallyPopulate");

						// The factory is disposed after the single call. A null reply, or a reply
						// whose node id is zero, leaves the id at zero, so the next read asks the
						// service again.
						using (CoreServiceChannelFactory<IJobService> jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
						{
							JobNodeIdentity jni = jobService.CreateChannel().GetJobNodeIdentity(GlobalSettings.SystemSessionId, this);
							if (jni != null)
							{
								// Reads the reply's fields, not its properties, so the reply's own
								// getter never starts another lookup.
								this.nodeId = jni.nodeId;
								this.nodeName = jni.nodeName;
								this.jobId = jni.jobId;
							}
						}
					}
				}

				return nodeId;
			}

			set
			{
				nodeId = value;
			}
		}

		/// <summary>
		/// Clearing this stops NodeId from calling the service.
		/// </summary>
		public bool AutomaticallyPopulate
		{
			get
			{
				return automaticallyPopulate;
			}

			set
			{
				automaticallyPopulate = value;
			}
		}

		[DataMember]
		public short EmbeddedProcessCount
		{
			get
			{
				return embeddedProcessCount;
			}

			set
			{
				embeddedProcessCount = value;
			}
		}

		[DataMember]
		public string JobId
		{
			get
			{
				return jobId;
			}

			set
			{
				jobId = value;
			}
		}

		[DataMember]
		public string NodeName
		{
			get
			{
				return nodeName;
			}

			set
			{
				nodeName = value;
			}
		}

		#endregion

		#region Constructors

		public JobNodeIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Throws through the validator when node is null. The NodeId setter only stores the value,
		/// so building an instance makes no service call.
		/// </summary>
		public JobNodeIdentity(string jobId, Node node)
		{
			ArgumentValidator.ValidateForNotNull("node", node);

			this.JobId = jobId;
			this.EmbeddedProcessCount = node.EmbeddedProcessCount;
			this.NodeId = node.Identity.Id;
			this.NodeName = node.Identity.Name;
		}

		/// <summary>
		/// Arguments are not validated. Passing nodeId 0 with a non-empty jobId or nodeName leaves
		/// the instance to look itself up on its first NodeId read.
		/// </summary>
		public JobNodeIdentity(string jobId, short embeddedProcessCount, short nodeId, string nodeName)
		{			
			this.JobId = jobId;
			this.EmbeddedProcessCount = embeddedProcessCount;
			this.NodeId = nodeId;
			this.NodeName = nodeName;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Formats the nodeId field instead of the property, so producing the string never
			// calls the service.
			return string.Format(CultureInfo.InvariantCulture, "JobId:{0}, NodeId:{1}, NodeName:{2}, EmbeddedProcessCount:{3}, AutomaticallyPopulate:{4}", JobId, nodeId, NodeName, EmbeddedProcessCount, AutomaticallyPopulate);
		}

		#endregion

		#region Serialization methods

		/// <summary>
		/// Restores the declared defaults. Deserialization needs this because the data-contract
		/// serializer skips constructors and field initializers.
		/// </summary>
		private void Initialize()
		{
			this.nodeId = 0;
			this.embeddedProcessCount = 0;
			this.jobId = string.Empty;
			this.nodeName = string.Empty;

			this.automaticallyPopulate = true;
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// The serializer reads NodeId through its getter, so clearing the flag here returns
			// the stored id without a service call. The flag stays cleared on this instance
			// afterwards.
			this.automaticallyPopulate = false;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		#endregion
	}
}
