using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Model.JobSchedulers
{
	/// <summary>
	/// Data contract that defines job schedule identity
	/// </summary>
	[DataContract]
	public class JobScheduleIdentity
	{
		/// <summary>
		/// database ID
		/// </summary>
		private int id;

		/// <summary>
		/// unique schedule ID
		/// </summary>
		private string scheduleId = string.Empty;

		/// <summary>
		/// name of the job schedule
		/// </summary>
		private string name = string.Empty;

		/// <summary>
		/// whether the identity is populated from the server
		/// </summary>
		private bool automaticallyPopulate = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public JobScheduleIdentity()
		{
			// Setting the fields here, not only in their initializers, lets the constructor and
			// deserialization share one set of defaults.
			Initialize();
		}

		/// <summary>
		/// set the unique ID of the job schedule.
		/// Note that the Id will be automatically populated.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobScheduleIdentity", Justification = "This is required for logging")]
		[DataMember]
		public int Id
		{
			get
			{
				// The lookup runs only when nothing is known but the name: a set Id or ScheduleId,
				// an empty name or a cleared flag skips the server call.
				if (automaticallyPopulate && id == 0 && string.IsNullOrEmpty(scheduleId) && !string.IsNullOrEmpty(Name))
				{
					Logger.LogMessage("JobScheduleIdentity.Id - get Id via automaticallyPopulate", LogCategory.Debug);
					
					// get the Id from the server
					using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
					{
						// Each first read with only a name opens a new channel factory and makes a
						// remote call, so a getter can block or throw on network failure.
						var jobScheduleIdentity = factory.CreateChannel().GetJobScheduleIdentity(GlobalSettings.SystemSessionId, this);
						// A null reply leaves id at zero, so the next read calls the server again.
						if (jobScheduleIdentity != null)
						{
							id = jobScheduleIdentity.id;
							scheduleId = jobScheduleIdentity.scheduleId;
						}
					}
				}

				return id;
			}
			set
			{
				id = value;
			}
		}

		/// <summary>
		/// set the unique ScheduleId of the job schedule.
		/// Note that the ScheduleId will be automatically populated.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobScheduleIdentity", Justification = "This is required for logging")]
		[DataMember]
		public string ScheduleId
		{
			get
			{
				// Same condition as Id, so whichever property is read first fills both
				// fields from one call.
				if (automaticallyPopulate && id == 0 && string.IsNullOrEmpty(scheduleId) && !string.IsNullOrEmpty(Name))
				{
					Logger.LogMessage("JobScheduleIdentity.ScheduleId - get ScheduleId via automaticallyPopulate", LogCategory.Debug);

					// get the Identity from the server
					using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
					{
						// Both scheduleId and id are copied from the reply.
						var jobScheduleIdentity = factory.CreateChannel().GetJobScheduleIdentity(GlobalSettings.SystemSessionId, this);
						if (jobScheduleIdentity != null)
						{
							scheduleId = jobScheduleIdentity.scheduleId;
							id = jobScheduleIdentity.id;
						}
					}
				}

				return scheduleId;
			}
			set
			{
				scheduleId = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether automatically populate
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

		/// <summary>
		/// Name of the current job schedule identity
		/// </summary>
		[DataMember]
		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		/// <summary>
		/// type of the current job schedule identity
		/// </summary>
		[DataMember]
		public ScheduleType ScheduleType { get; set; }

		/// <summary>
		/// Gets string representation of the object
		/// </summary>
		/// <returns>string representation of the object</returns>
		public override string ToString()
		{
			// Id is read from the field so that ToString never calls the server, but ScheduleId
			// goes through the getter and can.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}, ScheduleId:{3}", this.id, this.Name, this.AutomaticallyPopulate, ScheduleId);
		}

		/// <summary>
		/// Populate the JobSchedleIdentity Members from ScheduleIdentity
		/// </summary>
		/// <param name="scheduleIdentity">scheduleIdentity</param>
		public void PopulateJobScheduleIdentityFromScheduleIdentity(ScheduleIdentity scheduleIdentity)
		{
			// Throws on null before any field changes, so a failed call leaves the identity
			// untouched.
			ArgumentValidator.ValidateForNotNull("ScheduleIdentity", scheduleIdentity);
			// Writing the fields directly avoids the getters' server lookup while the identity is
			// half filled.
			scheduleId = scheduleIdentity.Id;
			name = scheduleIdentity.Name;
			ScheduleType = scheduleIdentity.ScheduleType;
		}

		/// <summary>
		/// Initialize the job schedule identity
		/// </summary>
		private void Initialize()
		{
			id = 0;
			this.Name = string.Empty;
			automaticallyPopulate = true;
			this.ScheduleType = ScheduleType.JobSchedule;
			this.scheduleId = string.Empty;
		}

		/// <summary>
		/// before serialize, set the automatically populate to false.
		/// </summary>
		/// <param name="context">StreamingContext</param>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// The flag stays false on this instance after serializing, so its getters no longer
			// call the server.
			this.automaticallyPopulate = false;
		}

		/// <summary>
		/// on deserialize, need to initialize the properties
		/// </summary>
		/// <param name="context">StreamingContext</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The data contract serializer skips constructors, so defaults are reset here before
			// members are read; the flag comes back true because it is not a data member.
			this.Initialize();
		}
	}
}
